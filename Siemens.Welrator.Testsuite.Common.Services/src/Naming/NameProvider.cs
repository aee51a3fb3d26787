using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Text.RegularExpressions;

namespace Siemens.Welrator.Testsuite.Common.Services.Naming
{
    /// <summary>
    /// Provides name provider, needs to be used across Standard Compilation Framework USP,Simulator USP and UI.
    /// </summary>
    public static class NameProvider
    {
        /// <summary>
        /// Static state that CurrentIntegersInList fills and GetUniqueName reads right after.
        /// Concurrent GetUniqueName calls overwrite each other's list.
        /// </summary>
        private static List<int> _inputList = null;
        #region Public Methods

        /// <summary>
        /// Provides unique name for the input name parameter, that doesn't added in the passed nameList.
        /// </summary>
        /// <param name="defaultName">Name entered by the user.</param>
        /// <param name="delimiter">the chracter which needs to separate name and numberic value.</param>
        /// <param name="nameList">Existing list of names.</param>
        public static string GetUniqueName(string defaultName, char delimiter, List<string> nameList)
        {
            if (string.IsNullOrEmpty(defaultName))
            {
                throw new ArgumentNullException(nameof(defaultName));
            }

            if (nameList is null)
            {
                throw new ArgumentNullException(nameof(nameList));
            }

            System.Text.StringBuilder outputValue = new System.Text.StringBuilder(defaultName);

            // With an empty nameList the suffix is always 1, e.g. "Tag" with '_' gives "Tag_1".
            int count = 1;
            if (nameList.Count > 0)
            {
                //--Get the integers already used for the name in the list
                CurrentIntegersInList(defaultName, delimiter, nameList);

                //--Get next available integer and append it to the defaultName
                count = _inputList.Count + 1;
                // Picks the lowest gap below the highest used number, otherwise count. Used {2, 3}
                // gives 1; {1, 2, 4} gives 3; {1, 2} gives 3.
                if (_inputList.Count > 0)
                {
                    for (int i = 1; i < _inputList[_inputList.Count - 1]; i++)
                    {
                        if (!_inputList.Contains(i))
                        {
                            count = i;
                            break;
                        }
                    }
                }
            }


            // The delimiter and number are always appended, even when defaultName itself is not in
            // nameList.
            outputValue.Append(delimiter);
            outputValue.Append(count.ToString());

            return outputValue.ToString();
        }

        /// <summary>
        /// Provides whether the input name parameter, that doesn't added in the passed nameList or not.
        /// </summary>
        /// <param name="userEnteredName">Text enterd by the user.</param>
        /// <param name="nameList">Existing list of names.</param>
        public static bool IsUniqueName(string userEnteredName, List<string> nameList)
        {
            if (string.IsNullOrEmpty(userEnteredName))
            {
                throw new ArgumentNullException(nameof(userEnteredName));
            }

            if (nameList is null)
            {
                throw new ArgumentNullException(nameof(nameList));
            }

            //--Convert the name in to LowerCase and check whether name already present in the nameList
            List<string> existingName = new List<string>();
            foreach (string presentName in nameList)
            {
                // The comparison is case-insensitive under the current culture, so "Tag" and "TAG"
                // count as the same name. A null entry throws NullReferenceException.
                existingName.Add(presentName.ToLower(CultureInfo.CurrentCulture));
            }

            List<string> result = existingName.FindAll(
            delegate(string text)
            {
                return text.Equals(userEnteredName.ToLower(CultureInfo.CurrentCulture));
            });

            return result.Count > 0 ? false : true;
        }

        /// <summary>
        /// Provides unique name for the input name parameter, that doesn't added in the passed nameList.
        /// </summary>
        /// <param name="inputValue">Name entered by the user.</param>
        /// <param name="delimiter">the chracter which needs to separate name and numberic value.</param>
        /// <param name="nameCollection">Existing list of names.</param>
        public static string GiveUniqueName(string inputValue, string delimiter, List<string> nameCollection)
        {
            if (string.IsNullOrEmpty(inputValue))
            {
                throw new ArgumentNullException(nameof(inputValue));
            }

            if (nameCollection == null)
            {
                throw new ArgumentNullException(nameof(nameCollection));
            }

            // The delimiter is inserted as regex text, not literal text. Names are matched
            // reversed, so the trailing number and delimiter come first.
            Regex regex = new Regex("^(\\d+)(" + delimiter + ")(.*)$");

            // get the first Match
            string lowerCaseInputValue = inputValue.ToLower(System.Globalization.CultureInfo.CurrentCulture);
            // The lowercase reversal is matched and compared. The original-case reversal supplies
            // the returned base name with the caller's casing.
            string currentInputValueInReverse = ReverseString(inputValue);
            string currentValueInReverseOrder = ReverseString(lowerCaseInputValue);
            // Example: "Tag_12" lowercased and reversed is "21_gat", giving group 1 "21", group 2
            // "_" and group 3 "gat".
            Match match = regex.Match(currentValueInReverseOrder);
            string currentNonDelimitedNameInReverse = currentInputValueInReverse;
            string tempDelimiter = delimiter;

            // this is already (like this) in the StringCollection
            if (match.Success)
            {
                GroupCollection groups = match.Groups;
                tempDelimiter = groups[2].Value;
                currentNonDelimitedNameInReverse = groups[3].Value;
                // Re-matching the original-case string strips the number and delimiter while
                // keeping the casing.
                currentInputValueInReverse = regex.Match(currentInputValueInReverse).Groups[3].Value;
            }

            List<string> nameCollectionInReverse = new List<string>();
            foreach (string name in nameCollection)
            {
                // A null entry in nameCollection throws NullReferenceException here.
                nameCollectionInReverse.Add(ReverseString(name.ToLower(System.Globalization.CultureInfo.CurrentCulture)));
            }

            // catch all attached numbers inside the string collection
            List<BigInteger> numberCollection = new List<BigInteger>();
            foreach (string name in nameCollectionInReverse)
            {
                // Only names of the form base, delimiter, digits contribute a number, and only
                // when their base equals the input's base, ignoring case.
                GroupCollection groups = regex.Match(name).Groups;
                if (groups[3].Success
                    && groups[2].Success
                    && groups[1].Success)
                {
                    // Lowering again is needed when the input had no number, because the base then
                    // still has its original casing.
                    if (groups[3].Value == currentNonDelimitedNameInReverse.ToLower(System.Globalization.CultureInfo.CurrentCulture))
                    {
                        BigInteger number;
                        // The digits were reversed with the name, so they are reversed back before
                        // parsing: "21" becomes 12.
                        BigInteger.TryParse(ReverseString(groups[1].Value), out number);

                        numberCollection.Add(number);
                    }
                }
            }

            numberCollection.Sort();

            // Example: names "Tag_1" and "Tag_3" with input "Tag_7" give numbers {1, 3} and the
            // result "Tag_2". The input's own number is discarded.
            int missingNumber = GetMissingNumber(numberCollection);
            // When the input carried a number, the delimiter is the text that was actually
            // matched.
            return ReverseString(currentInputValueInReverse) + tempDelimiter + missingNumber;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the integers have been used for the name from the list.
        /// </summary>
        /// <param name="defaultName">Default name to search in the list.</param>
        /// <param name="delimiter">Delimiter which needs to separate name and numberic value.</param>
        /// <param name="namList">List of names.</param>
        private static void CurrentIntegersInList(string defaultName, char delimiter, List<string> namList)
        {
            // Rebuilt on every call so numbers from an earlier call never carry over.
            _inputList = new List<int>();
            // The pattern is unanchored and matches defaultName literally, so any name that
            // contains defaultName, the delimiter and a digit matches.
            Regex regex = new Regex(Regex.Escape(defaultName) + Regex.Escape(delimiter.ToString()) + "(\\d+)");
            foreach (string value in namList)
            {
                if (regex.IsMatch(value))
                {
                    int count = 0;

                    // The number comes from the digits following defaultName and the delimiter, and
                    // digits that fail to parse contribute 0. Duplicates are skipped, and sorting
                    // makes the last element the highest.
                    int.TryParse(regex.Match(value).Groups[1].Value, out count);
                    if (!_inputList.Contains(count))
                    {
                        _inputList.Add(count);
                    }
                }
            }

            _inputList.Sort();
        }

        /// <summary>
        /// Searches for the missing number from the list.
        /// </summary>
        /// <param name="numberCollection">Collection of existing interger values.</param>
        private static int GetMissingNumber(List<BigInteger> numberCollection)
        {
            // Returns the smallest positive integer missing from the list. Examples: {1, 2, 3}
            // gives 4 and {1, 1} gives 2.
            for (int i = 1; i <= numberCollection.Count; i++)
            {
                if (numberCollection.Contains(i) == false)
                {
                    return i;
                }
            }
            return (numberCollection.Count + 1);
        }


        /// <summary>
        /// Reverses the input string
        /// </summary>
        /// <param name="inputValue">input string which needs to be reveresed</param>
        private static string ReverseString(string inputValue)
        {
            // Reversal works on UTF-16 code units. Every string is reversed and then reversed back
            // the same way, so round trips are unchanged.
            char[] charValue = inputValue.ToCharArray();
            Array.Reverse(charValue);
            return new string(charValue);
        }
        #endregion
    }
}
