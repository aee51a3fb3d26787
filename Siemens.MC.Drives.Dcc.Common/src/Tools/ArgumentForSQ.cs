using System;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.MC.Drives.Dcc.Common.Tools
{
    /// <summary>
    /// Argument checks that throw ArgumentException, or ArgumentNullException for null, with a
    /// message built from the identifier.
    /// </summary>
    public static class ArgumentForSQ
    {
        /// <summary>
        /// Verify Condition is true
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="message"></param>
        public static void VerifyTrue(bool condition, string message)
        {
            if (!condition)
            {
                throw new ArgumentException("Condtion is not true: " + message);
            }
        }

        /// <summary>
        /// Verify object must be null
        /// </summary>
        /// <param name="o"></param>
        /// <param name="objectIdentifier"></param>
        public static void VerifyNull(object o, string objectIdentifier)
        {
            // Passes only for null; any other value, including an empty string, throws.
            if (!(o is null))
            {
                throw new ArgumentException(objectIdentifier + " is not null.");
            }
        }

        /// <summary>
        /// Verify object must not be null, otherwise throw <see cref="ArgumentNullException"/>
        /// </summary>
        /// <param name="o"></param>
        /// <param name="objectIdentifier"></param>
        public static void VerifyNotNull([ValidatedNotNull] object o, string objectIdentifier)
        {
            if (o is null)
            {
                // The single-string ArgumentNullException constructor takes a parameter name, so
                // this text appears as the parameter name after the standard null message.
                throw new ArgumentNullException(objectIdentifier + " is null.");
            }
        }

        /// <summary>
        /// messageGenerator runs only when o is null, so building the extra text costs nothing when
        /// the check passes.
        /// </summary>
        public static void VerifyNotNull([ValidatedNotNull] object o, string objectIdentifier, Func<string> messageGenerator)
        {
            if (o is null)
            {
                throw new ArgumentNullException(objectIdentifier + " is null. " + messageGenerator());
            }
        }

        /// <summary>
        /// Verify object is of type T. The oject must not be null.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="o"></param>
        /// <param name="objectIdentifier"></param>
        public static void VerifyType<T>(object o, string objectIdentifier)
        {
            // Null fails here with ArgumentNullException before the type test. The message then
            // shows the value and its actual type.
            VerifyNotNull(o, objectIdentifier);
            if (!(o is T))
            {
                throw new ArgumentException(string.Format(" {0}: {1} must be of type {2} but is {3}", objectIdentifier, o, typeof(T), o.GetType()));
            }
        }

        /// <summary>
        /// Whitespace-only strings pass.
        /// </summary>
        public static void VerifyStringNotNullAndNotEmpty(string s, string sName)
        {
            if (String.IsNullOrEmpty(s))
            {
                throw new ArgumentException("string " + sName + " must not be null or empty");
            }
        }
    }
}
