/*
 * Three enums for exchange screens: count-step choices, exchange categories, and an
 * all-or-exchangeable display filter.
 */
using UnityEngine;

public enum ExchangerCountType
{
	None,
	Plus,
	PlusTen,
	Minus,
	MinusTen,
};


public enum ExchangerType
{
	Event,
	Character,
	SkillAndEquip,
	Gift,
	Background,
	Special,
	Featured,
};

public enum ExchangerDisplayType
{
	All,
	Exchangable,
};
