/*
 * An update hook that takes a CharacterInfo_Common.MODE value.
 */
using UnityEngine;

interface IUpdatable
{
	void OnUpdate( CharacterInfo_Common.MODE mode );
}
