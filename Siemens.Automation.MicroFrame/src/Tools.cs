/*
 * Small static helpers used across the frame: growing an array by one element, dictionary lookups
 * that return the default value for a missing key or a null dictionary, and argument checks that
 * turn a null into ArgumentNullException and a wrong runtime type into ArgumentException naming
 * that type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Siemens.Automation.MicroFrame {
	static class Tools {
		[DebuggerStepThrough]
		public static void AddToArray<T>(ref T[] array, T item) {
			// A null array counts as empty, so the first call creates a one-element array; each
			// call reallocates and copies, so appending n items one by one copies O(n²) elements.
			int numOfElements = (array != null) ? array.Length : 0;
			Array.Resize(ref array, numOfElements + 1);
			array[numOfElements] = item;
		}

		[DebuggerStepThrough]
		public static TValue GetValue<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key) {
			if(dictionary == null) {
				return default(TValue);
			}
			TValue value;
			// TryGetValue leaves value at default(TValue) on a miss, so callers cannot tell a
			// missing key from a stored default.
			dictionary.TryGetValue(key, out value);
			return value;
		}

		[DebuggerStepThrough]
		public static TValue GetValue<TKey, TValue>(this Basics.Collections.Generic.PEDictionary<TKey, TValue> dictionary, TKey key) {
			if(dictionary == null) {
				return default(TValue);
			}
			TValue value;
			dictionary.TryGetValue(key, out value);
			return value;
		}

#pragma warning disable 612  // Obsolete Attribute

		[DebuggerStepThrough]
		public static void CheckNonNull([ValidatedNotNull] object arg, string paramName) {
			if(arg == null) {
				throw new ArgumentNullException(paramName);
			}
		}

		[DebuggerStepThrough]
		public static T ToImpl<T>(this object arg) where T : class {
			try {
				// A null arg casts to any reference type and comes back as null; only a non-null
				// object of the wrong type reaches the catch.
				return (T) arg;
			}
			catch(InvalidCastException) {
				throw new ArgumentException("Argument has invalid implementation type " + arg.GetType().FullName);
			}
		}

		[DebuggerStepThrough]
		public static T ToImplNonNull<T>([ValidatedNotNull] object arg, string paramName) where T : class {
			// The null check runs first, so ToImplNonNull reports ArgumentNullException with
			// paramName rather than passing null through.
			CheckNonNull(arg, paramName);
			return ToImpl<T>(arg);
		}

		[DebuggerStepThrough]
		public static MicroObject ToImpl(this IMicroObject arg) {
			return ToImpl<MicroObject>(arg);
		}

		[DebuggerStepThrough]
		public static MicroObject ToImplNonNull(this IMicroObject arg, string paramName) {
			return ToImplNonNull<MicroObject>(arg, paramName);
		}

		private sealed class ValidatedNotNullAttribute : Attribute {}

#pragma warning restore 612  // Obsolete Attribute
	}
}
