using System;

/// <summary>
/// DateTime helpers.
/// </summary>
public static class DateTimeExtension
{
	/// <summary>The date and time as "yyyy/MM/dd HH:mm:ss" (the dates kept in the bundle lists).</summary>
	public static string ToPattern(this DateTime dateTime)
	{
		return dateTime.ToString("yyyy/MM/dd HH:mm:ss");
	}
}
