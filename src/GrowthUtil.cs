/*
 * Interpolates a stat between a base and a maximum value using a per-level rate from a growth
 * table looked up by id.
 */
using System.Collections.Generic;
using UnityEngine;

public class GrowthUtil
{
	public GrowthUtil()
	{
	}
	
	public static float CalcParamByGrowthId( int defValue, int maxValue, string growthId, int level )
	{
		//「成長テーブル」を取得する
		List<growth_mast_VO> growthTable = growth_mast_Proxy.GetGrowthTable(growthId);
		// With no table for the id, the base value is returned unchanged.
		if( growthTable == null )
		{
			return defValue;
		}
		
		//パーセンテージを決める
		
		//基本値から最大値までの差が(100%)の世界にあるパーセント
		// n(%)
		int clampIndex = Mathf.Clamp( level - 1, 0 , growthTable.Count-1 );//レベルからインデックスに直す
		// Level 1 maps to the first row and levels past the table reuse the last row. The rate is
		// in units of 1/10000, so rate 2500 with defValue 200 and maxValue 600 gives 200 + 400 *
		// 0.25 = 300.
		int percentValue = growthTable[ clampIndex ].rate;
		
		float feverPercent = (float)percentValue / (float)10000;
		
		//例 = 100 + (1100-100) * 0.2f
		float add = (float)defValue + (float)( maxValue - defValue ) * feverPercent;
		
		//ステータスを返す
		return add;
	}
}
