/*
 * Reads typed values out of a string-keyed object dictionary, such as the nested maps a JSON
 * deserializer yields, and falls back instead of throwing when the key is missing. Scalar getters
 * return 0, false, an empty string, null or the Unix epoch for an absent key. List getters return
 * a new empty list when the key is absent or its value is not an IList. Numeric values are first
 * turned into text with Convert.ToString and then parsed, so a boxed long, a double or a numeric
 * string all convert, while text that does not parse as the target type throws.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Dictionary関係のUtility
/// </summary>
public static class DictionaryUtil
{
	public static List<bool> GetListBool( Dictionary<string, object> dic, string key )
	{
		List<bool>	retValue = new List<bool>();
		if( dic.ContainsKey( key ) == false )
			return retValue;
		
		IList raw = dic[ key ] as IList;
		if( raw == null )
			return retValue;
		
		for( int idx = 0; idx < raw.Count; ++idx )
		{
			// Unlike the numeric list getters, elements are unboxed directly, so each must already
			// be a bool; a string such as "true" or a number throws InvalidCastException.
			retValue.Add( (bool)raw[ idx ] );
		}
		
		return retValue;
	}
	
	public static List<int> GetListInt( Dictionary<string, object> dic, string key )
	{
		List<int>	retValue = new List<int>();
		if( dic.ContainsKey( key ) == false )
			return retValue;
		
		IList raw = dic[ key ] as IList;
		if( raw == null )
			return retValue;
		
		for( int idx = 0; idx < raw.Count; ++idx )
		{
			// Going through text lets long, double and string elements all parse, but fractional
			// text such as 1.5 makes Convert.ToInt32 throw FormatException rather than round.
			retValue.Add( Convert.ToInt32( Convert.ToString( raw[ idx ] ) ) );
		}
		
		return retValue;
	}
	public static List<uint> GetListUInt( Dictionary<string, object> dic, string key )
	{
		List<uint>	retValue = new List<uint>();
		if( dic.ContainsKey( key ) == false )
			return retValue;
		
		IList raw = dic[ key ] as IList;
		if( raw == null )
			return retValue;
		
		for( int idx = 0; idx < raw.Count; ++idx )
		{
			// A negative element such as -1 throws OverflowException here.
			retValue.Add( Convert.ToUInt32( Convert.ToString( raw[ idx ] ) ) );
		}
		
		return retValue;
	}
	
	public static List<long> GetListLong( Dictionary<string, object> dic, string key )
	{
		List<long>	retValue = new List<long>();
		if( dic.ContainsKey( key ) == false )
			return retValue;
		
		IList raw = dic[ key ] as IList;
		if( raw == null )
			return retValue;
		
		for( int idx = 0; idx < raw.Count; ++idx )
		{
			retValue.Add( Convert.ToInt64( Convert.ToString( raw[ idx ] ) ) );
		}
		
		return retValue;
	}
	public static List<ulong> GetListULong( Dictionary<string, object> dic, string key )
	{
		List<ulong>	retValue = new List<ulong>();
		if( dic.ContainsKey( key ) == false )
			return retValue;
		
		IList raw = dic[ key ] as IList;
		if( raw == null )
			return retValue;
		
		for( int idx = 0; idx < raw.Count; ++idx )
		{
			retValue.Add( Convert.ToUInt64( Convert.ToString( raw[ idx ] ) ) );
		}
		
		return retValue;
	}
	
	public static List<float> GetListFloat( Dictionary<string, object> dic, string key )
	{
		List<float> retValue = new List<float>();
		if( dic.ContainsKey( key ) == false )
			return retValue;
		
		IList raw = dic[ key ] as IList;
		if( raw == null )
			return retValue;
		
		for( int idx = 0; idx < raw.Count; ++idx )
		{
			retValue.Add( Convert.ToSingle( Convert.ToString( raw[ idx ] ) ) );
		}
		
		return retValue;
	}
	
	public static List<double> GetListDouble( Dictionary<string, object> dic, string key )
	{
		List<double> retValue = new List<double>();
		if( dic.ContainsKey( key ) == false )
			return retValue;
		
		IList raw = dic[ key ] as IList;
		if( raw == null )
			return retValue;
		
		for( int idx = 0; idx < raw.Count; ++idx )
		{
			retValue.Add( Convert.ToDouble( Convert.ToString( raw[ idx ] ) ) );
		}
		
		return retValue;
	}
	
	public static List<string> GetListString( Dictionary<string, object> dic, string key )
	{
		List<string>	retValue = new List<string>();
		if( dic.ContainsKey( key ) == false )
			return retValue;
		
		IList raw = dic[ key ] as IList;
		if( raw == null )
			return retValue;
		
		for( int idx = 0; idx < raw.Count; ++idx )
		{
			retValue.Add( Convert.ToString( raw[ idx ] ) );
		}
		
		return retValue;
	}
	public static List<Dictionary<string, object>> GetListDictionary( Dictionary<string, object> dic, string key )
	{
		List<Dictionary<string, object>>	retValue = new List<Dictionary<string, object>>();
		if( dic.ContainsKey( key ) == false )
			return retValue;
		
		IList raw = dic[ key ] as IList;
		if( raw == null )
			return retValue;
		
		for( int idx = 0; idx < raw.Count; ++idx )
		{
			// The as cast puts null in place of any element that is not a Dictionary<string,
			// object>, so the result keeps the source length and index alignment.
			retValue.Add( raw[ idx ] as Dictionary<string, object> );
		}
		
		return retValue;
	}
	
	public static bool GetBool( Dictionary<string, object> dic, string key )
	{
		// A string value must read True or False in any letter case; a numeric 1 or 0 becomes "1"
		// or "0", which Convert.ToBoolean rejects with FormatException.
		if( dic.ContainsKey( key ) == true )
			return Convert.ToBoolean( Convert.ToString( dic[ key ] ) );
		
		return false;
	}
	
	/// <summary>
	/// The value as a bool, or defaultValue when the key is missing.
	/// </summary>
	public static bool GetBool( Dictionary<string, object> dic, string key, bool defaultValue )
	{
		// Only a missing key falls back; a present key with an unparsable value still throws from
		// the two-argument GetBool.
		if( dic.ContainsKey( key ) == false )
			return defaultValue;
		
		return GetBool( dic, key );
	}
	
	public static int GetInt( Dictionary<string, object> dic, string key )
	{
		if( dic.ContainsKey( key ) == true )
			return Convert.ToInt32( Convert.ToString( dic[ key ] ) );
		
		return 0;
	}
	public static uint GetUInt( Dictionary<string, object> dic, string key )
	{
		if( dic.ContainsKey( key ) == true )
			return Convert.ToUInt32( Convert.ToString( dic[ key ] ) );
		
		return 0;
	}
	
	public static long GetLong( Dictionary<string, object> dic, string key )
	{
		if( dic.ContainsKey( key ) == true )
			return Convert.ToInt64( Convert.ToString( dic[ key ] ) );
		
		return 0;
	}
	public static ulong GetULong( Dictionary<string, object> dic, string key )
	{
		if( dic.ContainsKey( key ) == true )
			return Convert.ToUInt64( Convert.ToString( dic[ key ] ) );
		
		return 0;
	}
	
	public static float GetFloat( Dictionary<string, object> dic, string key )
	{
		if( dic.ContainsKey( key ) == true )
			return Convert.ToSingle( Convert.ToString( dic[ key ] ) );
		
		return 0;
	}
	
	public static double GetDouble( Dictionary<string, object> dic, string key )
	{
		if( dic.ContainsKey( key ) == true )
			return Convert.ToDouble( Convert.ToString( dic[ key ] ) );
		
		return 0;
	}
	
	public static string GetString( Dictionary<string, object> dic, string key )
	{
		// A present key holding null also yields an empty string, the same as a missing key.
		if( dic.ContainsKey( key ) == true )
			return Convert.ToString( dic[ key ] );
		
		return string.Empty;
	}
	
	public static Dictionary<string, object> GetDictionary( Dictionary<string, object> dic, string key )
	{
		// Returns null both when the key is missing and when its value is not a Dictionary<string,
		// object>, so callers must null-check before indexing.
		if( dic.ContainsKey( key ) == true )
			return dic[ key ] as Dictionary<string, object>;
		
		return null;
	}
	public static DateTime GetDateTimeAddMilliseconds( Dictionary<string, object> dic, string key )
	{
		// The stored value is read as milliseconds since the Unix epoch; a missing key gives the
		// epoch itself in UTC.
		if( dic.ContainsKey( key ) == true )
			return UnixTimeToDateTimeAddMilliseconds( Convert.ToInt64(Convert.ToString( dic[ key ] ) ) );
		
		return new DateTime ( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	}
	
	public static DateTime UnixTimeToDateTimeAddMilliseconds( long unixTime )
	{
		DateTime retValue = new DateTime ( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// For example 86400000 gives exactly one day after the epoch and -1000 one second before
		// it, both in UTC.
		retValue = retValue.AddMilliseconds(unixTime);
		return retValue;
	}

}
