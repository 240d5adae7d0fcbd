/*
 * Holds one exchange offer, all set once in the constructor. It covers what is consumed, what is
 * given, a goods type code, per-term stock and reset time, and a validity window.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExchangerVO
{
	public enum GoodsType
	{
		cha = 0,        // キャラ
		ski,            // スキル
		acc,            // オーメン(現ドロップ武器)
		gft,            // 装備品
		eve,            // イベンド限定
		bg,             // バトル背景
		oth,            // その他
	}


	public ExchangerVO(
		string _exchange_id, 
		string _consume_item_info, 
		string _goods_info, 
		string _goods_type, 
		int _term_times, 
		int _stock_num_per_term, 
		long _term_reset_time, 
		long _validation_fron_time, 
		long _validation_to_time 
	)
	{
		exchange_id = _exchange_id;
		consume_item_info = _consume_item_info;
		goods_info = _goods_info;
		m_goods_type = _goods_type;
		term_times = _term_times;
		stock_num_per_term = _stock_num_per_term;
		term_reset_time = _term_reset_time;
		validation_from_time = _validation_fron_time;
		validation_to_time = _validation_to_time;
	}
	
	public string exchange_id { get; private set; }

	public string consume_item_info { get; private set; }

	public string goods_info { get; private set; }

	private string m_goods_type;
	/// <summary>
	/// goods_type_string returns the raw code, while goods_type gives the mapped enum.
	/// </summary>
	public string goods_type_string{ get{ return m_goods_type; } }

	/// <summary>
	/// This public field is initialized to 0 and then overwritten by the constructor value.
	/// </summary>
	public long term_reset_time = 0;
	/// <summary>
	/// Maps the stored code to GoodsType. The skill code is "skl", not the enum name ski, and any
	/// unknown or null code falls back to cha.
	/// </summary>
	public GoodsType goods_type 
	{
		get
		{ 
			switch( m_goods_type ) 
			{
				case "cha": return GoodsType.cha;
				case "skl": return GoodsType.ski;
				case "acc": return GoodsType.acc;
				case "gft": return GoodsType.gft;
				case "eve": return GoodsType.eve;
				case "bg":  return GoodsType.bg;
				case "oth": return GoodsType.oth;
				default:    return GoodsType.cha;
			}
		}
	}
	
	public int term_times { get; private set; }
	public int stock_num_per_term { get; private set; }
	public long validation_from_time { get; private set; }
	public long validation_to_time { get; private set; }

	private static Dictionary< string, int > cei = null ;
}
