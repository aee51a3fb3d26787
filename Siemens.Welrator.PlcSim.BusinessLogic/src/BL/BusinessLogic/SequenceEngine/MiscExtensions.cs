/*
 * Adds GetOrCreate to dictionaries: for a missing key, a value from the given factory, or from new
 * TValue() when none is given, is stored and returned; an existing value is returned untouched.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.PlcSim.BL.BusinessLogic.SequenceEngine
{
	internal static class MiscExtensions
	{
		public static TValue GetOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dic, TKey key,
			Func<TValue> valueConstructor = null) where TValue : new()
		{
			if(!dic.TryGetValue(key, out var val)) {
				dic[key] = (val = (valueConstructor ?? (() => new TValue()))());
			}

			return val;
		}
	}
}
