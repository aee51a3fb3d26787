/*
 * Provides static guard checks that throw when an argument or condition fails. Null and non-null
 * checks throw ArgumentException or ArgumentNullException directly. Equality, predicate, type and
 * string-emptiness failures instead go through GetException, which builds a TExceptionType
 * carrying a formatted message. Reference types compare through a null-aware Equals helper and
 * value types through IsEqualValue. TExceptionType must have a public constructor taking one
 * string; the new() constraint does not ensure that, so without one Activator.CreateInstance
 * throws at run time.
 */
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using System;

namespace Siemens.MC.Drives.Dcc.Common.RuntimeVerification
{
    using System.Runtime.CompilerServices;

    internal static class Verify<TExceptionType> where TExceptionType : Exception, new()
    {
        public static void VerifyNull(object o)
        {
            // This failure bypasses GetException, so callers see ArgumentException whatever
            // TExceptionType is.
            if (o != null)
            {
                throw new ArgumentException("Argument is not null.");
            }
        }

        public static void VerifyNull(object o, string objectIdentifier)
        {
            if (o != null)
            {
                throw new ArgumentException(string.Concat(objectIdentifier, " is not null."));
            }
        }

        public static void VerifyNotNull([ValidatedNotNull] object o)
        {
            if (o == null)
            {
                // The reported parameter name is always the literal "o"; use the identifier
                // overload to name the real argument.
                throw new ArgumentNullException("o");
            }
        }

        public static void VerifyNotNull([ValidatedNotNull] object o, string objectIdentifier)
        {
            if (o == null)
            {
                throw new ArgumentNullException(objectIdentifier);
            }
        }

        /// <summary>
        /// Two nulls count as equal and a single null as unequal, so VerifyEquals(null, null)
        /// passes while VerifyEquals(null, x) throws.
        /// </summary>
        public static void VerifyEquals<TType>(TType object1, TType object2)
            where TType : class
        {
            if (!Equals(object1, object2))
            {
                throw GetException(string.Format("{0} does not equal to {1}.", object1.ToStringOrNull(), object2.ToStringOrNull()));
            }
        }

        public static void VerifyEquals<TType>(TType object1, TType object2, string info)
            where TType : class
        {
            if (!Equals(object1, object2))
            {
                throw GetException(string.Format("{0} does not equal to {1}. (Info: {2})", object1.ToStringOrNull(), object2.ToStringOrNull(), info));
            }
        }

        /// <summary>
        /// Mirror of VerifyEquals: throws when both are null or when Equals reports them equal.
        /// </summary>
        public static void VerifyNotEquals<TType>(TType object1, TType object2)
            where TType : class
        {
            if (Equals(object1, object2))
            {
                throw GetException(string.Format("{0} equals to {1}.", object1.ToStringOrNull(), object2.ToStringOrNull()));
            }
        }

        public static void VerifyNotEquals<TType>(TType object1, TType object2, string info)
            where TType : class
        {
            if (Equals(object1, object2))
            {
                throw GetException(string.Format("{0} equals to {1}. (Info: {2})", object1.ToStringOrNull(), object2.ToStringOrNull(), info));
            }
        }

        /// <summary>
        /// Compares through IsEqualValue; for example VerifyValueEquals(3, 3) passes and
        /// VerifyValueEquals(0, 5) throws.
        /// </summary>
        public static void VerifyValueEquals<TType>(TType object1, TType object2)
            where TType : struct
        {
            if (IsNotEqualValue(object1, object2))
            {
                throw GetException(string.Format("{0} does not equal to {1}.", object1.ToStringOrNull(), object2.ToStringOrNull()));
            }
        }

        public static void VerifyValueEquals<TType>(TType object1, TType object2, string info)
            where TType : struct
        {
            if (IsNotEqualValue(object1, object2))
            {
                throw GetException(string.Format("{0} does not equal to {1}. (Info: {2})", object1.ToStringOrNull(), object2.ToStringOrNull(), info));
            }
        }

        public static void VerifyValueNotEquals<TType>(TType object1, TType object2)
            where TType : struct
        {
            if (IsEqualValue(object1, object2))
            {
                throw GetException(string.Format("{0} equals to {1}.", object1.ToStringOrNull(), object2.ToStringOrNull()));
            }
        }

        public static void VerifyValueNotEquals<TType>(TType object1, TType object2, string info)
            where TType : struct
        {
            if (IsEqualValue(object1, object2))
            {
                throw GetException(string.Format("{0} equals to {1}. (Info: {2})", object1.ToStringOrNull(), object2.ToStringOrNull(), info));
            }
        }

        /// <summary>
        /// The predicate string is only text for the message; the check itself uses value alone.
        /// </summary>
        public static void VerifyTrue(bool value, string predicate)
        {
            VerifyPredicate(value, true, predicate);
        }

        public static void VerifyFalse(bool value, string predicate)
        {
            VerifyPredicate(value, false, predicate);
        }

        public static void VerifyStringNotNullAndNotEmpty(
            [ValidatedNotNull] string s)
        {
            // Null is checked first because VerifyStringNotEmpty calls s.Equals, which would throw
            // NullReferenceException on null.
            VerifyNotNull(s);
            VerifyStringNotEmpty(s);
        }

        public static void VerifyStringNotNullAndNotEmpty(
            [ValidatedNotNull] string s,
            string stringIdentifier)
        {
            VerifyNotNull(s, stringIdentifier);
            VerifyStringNotEmpty(s);
        }

        public static void VerifyType<TType>(object o)
        {
            // The null check comes first so that o.GetType() in the failure message is never
            // reached with null; a null argument yields ArgumentNullException rather than
            // TExceptionType.
            VerifyNotNull(o);

            // Uses is, so subclasses and implementers of TType pass; for example, a string passes
            // VerifyType<object>.
            if (!(o is TType))
            {
                throw GetException(string.Format("{0}: must be of type {1} but is {2}.", o.ToStringOrNull(), typeof(TType), o.GetType()));
            }
        }

        public static void VerifyType<TType>(object o, string objectIdentifier)
        {
            VerifyNotNull(o, objectIdentifier);

            if (!(o is TType))
            {
                throw GetException(string.Format("{0}: ({1}) must be of type {2} but is {3}.", objectIdentifier, o.ToStringOrNull(), typeof(TType), o.GetType()));
            }
        }

        /// <summary>
        /// Null-aware equality for the reference overloads: two nulls are equal, one null is
        /// unequal, otherwise the first argument's Equals decides.
        /// </summary>
        private static bool Equals<T>(T object1, T object2) where T : class
        {
            if (object1 == null && object2 == null)
            {
                return true;
            }

            if (object1 == null || object2 == null)
            {
                return false;
            }

            // With T constrained only to class, == would compare references, so the Equals
            // override decides instead. Two distinct instances that are equal by value count as equal.
            return object1.Equals(object2);
        }

        /// <summary>
        /// Trace: both default (0, 0) gives true; both non-default (4, 4) gives the Equals result,
        /// true; one default (0, 7) gives false.
        /// </summary>
        private static bool IsEqualValue<T>(T object1, T object2) where T : struct
        {
            if (object1.Equals(default(T)) && object2.Equals(default(T)))
            {
                return true;
            }

            if (!object1.Equals(default(T)) && !object2.Equals(default(T)))
            {
                return object1.Equals(object2);
            }

            return false;
        }

        private static bool IsNotEqualValue<T>(T object1, T object2) where T : struct
        {
            return !IsEqualValue(object1, object2);
        }

        private static void VerifyPredicate(bool value, bool expected, Func<string> errorTextGenerator)
        {
            if (value != expected)
            {
                throw GetException(string.Format("Predicate was {0}. Expected: {1}.", errorTextGenerator(), (expected ? "true." : "false.")));
            }
        }

        /// <summary>
        /// Lower-cases the expected value, so a failed VerifyTrue reads "Predicate was x &gt; 0.
        /// Expected: true.".
        /// </summary>
        private static void VerifyPredicate(bool value, bool expected, string predicate)
        {
            if (value != expected)
            {
                throw GetException(string.Format("Predicate was {0}. Expected: {1}.", predicate, expected.ToString().ToLower()));
            }
        }

        /// <summary>
        /// Creates TExceptionType through its one-string constructor and returns it for the caller
        /// to throw.
        /// </summary>
        private static Exception GetException(string message)
        {
            // An empty message would recurse into GetException with "String was empty", which
            // passes this check, so the recursion stops after one level.
            VerifyStringNotNullAndNotEmpty(message, "message");
            var args = new object[]
            {
                message,
            };

            // Activator.CreateInstance picks the constructor matching the single string argument;
            // if none exists it throws MissingMethodException instead of returning.
            return (Exception)Activator.CreateInstance(typeof(TExceptionType), args);
        }

        private static void VerifyStringNotEmpty(string s)
        {
            // Only the zero-length string fails; whitespace-only strings such as " " pass.
            if (s.Equals(string.Empty))
            {
                throw GetException("String was empty");
            }
        }
    }
}
