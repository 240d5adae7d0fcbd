using System;
using System.Collections.Generic;

namespace ExtensionMethods
{
	/// <summary>
	/// Sequence helpers the game uses without System.Linq.
	/// </summary>
	public static class EnumerableExtensions
	{
		/// <summary>Each element turned by func, lazily, in order.</summary>
		public static IEnumerable<TResult> Map<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> func)
		{
			foreach (TSource item in source)
			{
				yield return func(item);
			}
		}

		public static List<T> ToList<T>(this IEnumerable<T> source)
		{
			return new List<T>(source);
		}

		/// <summary>True when every element passes (also when there is none).</summary>
		public static bool All<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			foreach (T item in source)
			{
				if (!predicate(item))
				{
					return false;
				}
			}
			return true;
		}
	}
}
