/*
 * Wraps MiniJSON: Stringify serializes an object, and Parse deserializes text and then rebuilds
 * the result recursively, turning dictionaries into Hashtables, lists into ArrayLists, longs into
 * int when they fit and doubles into float when they stay finite as a float.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;


public class JSONUtil
{
	public static string Stringify( object obj )
	{
		return Json.Serialize( obj );
	}

	public static object Parse( string str )
	{
		return parse( Json.Deserialize( str ) );
	}

	private static object parse( object val )
	{
		if( val is System.Collections.IDictionary )
			return parse( (System.Collections.IDictionary)val );
		else if( val is System.Collections.IList )
			return parse( (System.Collections.IList)val );
		else if( val is long )
			return parse( (long)val );
		else if( val is double )
			return parse( (double)val );
		else
			return val;
	}
	
	private static System.Collections.Hashtable parse( System.Collections.IDictionary val )
	{
		var hash = new System.Collections.Hashtable();
		var keys = val.Keys;
		foreach (string key in keys)
		{
			hash[key] = parse( val[key] );
		}
		return hash;
	}
	
	private static System.Collections.ArrayList parse( System.Collections.IList val )
	{
		var list = new System.Collections.ArrayList();
		foreach (var item in val)
		{
			list.Add( parse( item ) );
		}
		return list;
	}
	
	// NOTE: Int32の範囲に収まる場合はconv.; 収まらない場合はLong Valをそのまま返す
	private static object parse( long val )
	{
		try
		{
			// An out-of-range value such as 3000000000 makes Convert throw OverflowException, and
			// the catch keeps it as a long.
			return System.Convert.ToInt32( val );
		}
		catch
		{
			return val;
		}
	}
	
	// NOTE: Floatの範囲に収まる場合はconv.; 収まらない場合はDouble Valをそのまま返す
	private static object parse( double val )
	{
		try
		{
			var floatVal = System.Convert.ToSingle( val );
			// Convert.ToSingle returns infinity instead of throwing for magnitudes beyond float,
			// such as 1e40, so this check keeps those as double; values that fit are narrowed and
			// can lose precision.
			if (floatVal == float.PositiveInfinity || floatVal == float.NegativeInfinity)
			{
				return val;
			}
			return floatVal;
		}
		catch
		{
			return val;
		}

	}
	
}
