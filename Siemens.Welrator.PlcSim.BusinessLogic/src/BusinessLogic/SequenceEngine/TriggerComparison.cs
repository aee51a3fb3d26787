/*
 * Maps a trigger operator label such as "> Value" to a comparator object. GetComparer returns null
 * for labels not in the table. The value comparators read both arguments as strings: equal and
 * unequal compare the text, while greater and smaller parse both sides as numbers. The two bit
 * comparators cast both arguments to string and test them for equality.
 */
namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine
{
    using System.Collections.Generic;

    public class TriggerComparison
    {
        /// <summary>
        /// Keys use the dictionary's default ordinal comparer, so a label must match case and
        /// spacing exactly.
        /// </summary>
        private readonly Dictionary<string, ITriggerComparator> Comparers = new Dictionary<string, ITriggerComparator>();

        public TriggerComparison()
        {
            this.Comparers.Add("= Value", new ValueEqual());
            this.Comparers.Add("<> Value", new ValueUnequal());
            this.Comparers.Add("> Value", new ValueGreater());
            this.Comparers.Add("< Value", new ValueSmaller());
            this.Comparers.Add("= TRUE", new BitTrue());
            this.Comparers.Add("= FALSE", new BitFalse());
        }

        public ITriggerComparator GetComparer(string comparer)
        {
            // An unknown label returns null; a null label makes ContainsKey throw
            // ArgumentNullException.
            if (!this.Comparers.ContainsKey(comparer))
            {
                return null;
            }

            return this.Comparers[comparer];
        }
    }

    public class ValueEqual : ITriggerComparator
    {
        public bool Compare(object a, object b)
        {
            // The as operator turns a non-string into null, so two non-string arguments compare
            // equal.
            string stringA = a as string;
            string stringB = b as string;
            return stringA == stringB;
        }
    }

    public class ValueUnequal : ITriggerComparator
    {
        public bool Compare(object a, object b)
        {
            string stringA = a as string;
            string stringB = b as string;
            return stringA != stringB;
        }
    }

    public class ValueGreater : ITriggerComparator
    {
        public bool Compare(object a, object b)
        {
            string stringA = a as string;
            string stringB = b as string;
            // Parsing uses the current culture, and a side that fails to parse makes the result
            // false; "3.5" against "10" compares numerically, giving false.
            if (!double.TryParse(stringA, out double aValue))
            {
                return false;
            }

            if (!double.TryParse(stringB, out double bValue))
            {
                return false;
            }

            return aValue > bValue;
        }
    }

    public class ValueSmaller : ITriggerComparator
    {
        public bool Compare(object a, object b)
        {
            string stringA = a as string;
            string stringB = b as string;
            if (!double.TryParse(stringA, out double aValue))
            {
                return false;
            }

            if (!double.TryParse(stringB, out double bValue))
            {
                return false;
            }

            return aValue < bValue;
        }
    }

    public class BitTrue : ITriggerComparator
    {
        public bool Compare(object a, object b)
        {
            // The direct cast throws InvalidCastException for a non-string argument; a null
            // argument stays null.
            string stringA = (string)a;
            string stringB = (string)b;
            return stringA == stringB;
        }
    }

    public class BitFalse : ITriggerComparator
    {
        public bool Compare(object a, object b)
        {
            // Tests string equality exactly as BitTrue does.
            string stringA = (string)a;
            string stringB = (string)b;
            return stringA == stringB;
        }
    }
}
