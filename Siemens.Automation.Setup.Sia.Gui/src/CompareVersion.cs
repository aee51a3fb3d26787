/*
 * Parses dotted version strings into lists of integers and compares them part by part. The string
 * constructor keeps only digits and dots, splits on the dots and converts each piece to an int.
 * Compare builds two such instances and applies the relational operator chosen by the eCompareFile
 * value. The ==, > and < operators walk both lists up to the longer length, treating missing parts
 * as zero, and >=, <= and != are built from them. The constructor, Compare and
 * ReplaceCharsFromVersion log exceptions through the inherited RaiseLogMessage instead of letting
 * them escape.
 */
namespace Siemens.Automation.Setup.Sia.Gui
{
    public class CompareVersion : Siemens.Automation.Setup.Core.MessageSender
    {
        /// <summary>
        /// Operands parsed by Compare; overwritten on every call and read only there.
        /// </summary>
        CompareVersion m_Source;
        CompareVersion m_Target;
        /// <summary>
        /// Parsed version parts in order; stays null for the parameterless constructor unless
        /// GetVersion is assigned.
        /// </summary>
        System.Collections.Generic.List<int> m_VersionArrayList;

        /// <summary>
        /// Relation that Compare requires of its first version against its second.
        /// </summary>
        public enum eCompareFile
        {
            Equal,
            UnEqual,
            EqualBigger,
            EqualSmaller,
            Bigger,
            Smaller
        }

        /// <summary>
        /// Leaves m_VersionArrayList null, so this instance cannot be a comparison operand until
        /// GetVersion is set.
        /// </summary>
        public CompareVersion()
        {
        }

        public CompareVersion(string strVersion)
        {
            string[] sArr = null;
            System.Collections.IEnumerator iEnum = null;
            string strReplaceCharsFromVersion = null;
            try
            {
                if (string.IsNullOrEmpty(strVersion))
                {
                    strVersion = "0.0.0.0";
                }
                // Separators other than dots are dropped, so digits merge: "V1.2-3.4" becomes
                // "1.23.4" and parses to [1, 23, 4].
                strReplaceCharsFromVersion = this.ReplaceCharsFromVersion(strVersion);
                sArr = strReplaceCharsFromVersion.Split(new char[] { '.' });
                iEnum = sArr.GetEnumerator();
                this.m_VersionArrayList = new System.Collections.Generic.List<int>();
                while (iEnum.MoveNext())
                {
                    // An empty piece, as in "1..2" or an input with no digits, throws
                    // FormatException; a piece beyond int range throws OverflowException. The list
                    // then keeps only the parts added before the failure, e.g. [1] for "1..2".
                    this.m_VersionArrayList.Add(System.Convert.ToInt32(iEnum.Current));
                }
            }
            catch (System.Exception ex)
            {
                // Logs and leaves the object with a partial or empty list rather than throwing.
                base.RaiseLogMessage(Siemens.Automation.Setup.Core.LogMessageSeverity.Error, "CompareVersion", "New", ex.Message);

            }
        }

        /// <summary>
        /// Example: Compare("2.1", "2.0.5", Bigger) gives [2, 1] against [2, 0, 5]; the second part
        /// 1 &gt; 0 decides, so it returns true. An enum value outside the switch leaves the result
        /// true.
        /// </summary>
        public bool Compare(string strVersion, string strCompareWith, eCompareFile CompareValue)
        {
            bool isConformed = true;
            try
            {
                this.m_Source = new CompareVersion(strVersion);
                this.m_Target = new CompareVersion(strCompareWith);

                switch (CompareValue)
                {
                    case eCompareFile.Bigger:
                        isConformed = this.m_Source > this.m_Target;
                        break;

                    case eCompareFile.Equal:
                        isConformed = this.m_Source == this.m_Target;
                        break;

                    case eCompareFile.EqualBigger:
                        isConformed = this.m_Source >= this.m_Target;
                        break;

                    case eCompareFile.EqualSmaller:
                        isConformed = this.m_Source <= this.m_Target;
                        break;

                    case eCompareFile.Smaller:
                        isConformed = this.m_Source < this.m_Target;
                        break;

                    case eCompareFile.UnEqual:
                        isConformed = this.m_Source != this.m_Target;
                        break;
                } // End of switch(CompareValue)

                return isConformed;
            }
            catch (System.Exception ex)
            {
                base.RaiseLogMessage(Siemens.Automation.Setup.Core.LogMessageSeverity.Error, "CompareVersion", "CompareVersion", ex.Message);
                // A failure returns false, indistinguishable from a relation that does not hold.
                return false;
            }
        }

        /// <summary>
        /// Keeps characters with codes 48 to 57 (digits 0 to 9) and 46 (the dot) in their original
        /// order and drops everything else; a null input throws on Length, is logged and yields "".
        /// </summary>
        public string ReplaceCharsFromVersion(string strInputString)
        {
            int idx = 0;
            string strValidString = string.Empty;
            int intCheckCharac = 0;
            int intLength = 0;
            try
            {
                intLength = strInputString.Length;
                idx = 1;
                while (idx <= intLength)
                {
                    intCheckCharac = System.Convert.ToInt32(strInputString[idx - 1]);
                    if (intCheckCharac >= 48 & intCheckCharac <= 57)
                    {
                        strValidString = strValidString + strInputString.Substring(idx - 1, 1);
                    }
                    else if (intCheckCharac == 46)
                    {
                        strValidString = strValidString + strInputString.Substring(idx - 1, 1);
                    }
                    idx++;
                }
                return strValidString;
            }
            catch (System.Exception ex)
            {
                base.RaiseLogMessage(Siemens.Automation.Setup.Core.LogMessageSeverity.Error, "CompareVersion", "ReplaceCharsFromVersion", ex.Message);
                return "";
            } // End of try
        }

        /// <summary>
        /// Returns the list itself, so changes through it or through the setter alter what the
        /// operators compare.
        /// </summary>
        public System.Collections.Generic.List<int> GetVersion
        {
            get { return this.m_VersionArrayList; }
            set { this.m_VersionArrayList = value; }
        }

        /// <summary>
        /// Equals and GetHashCode defer to the base class, so they do not use the version parts
        /// that == compares.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public static bool operator ==(CompareVersion o, CompareVersion p)
        {
            int o_len = o.m_VersionArrayList.Count;
            int p_len = p.m_VersionArrayList.Count;
            int maxLen = 0;
            int o_num = 0;
            int p_num = 0;
            bool isConformed = true;

            if (o_len > p_len)
            {
                maxLen = o_len;
            }
            else
            {
                maxLen = p_len;
            }
            // A missing part reads as 0, so trailing zeros never change the result.
            for (int i = 0; i < maxLen; i++)
            {
                if (i <= o_len - 1)
                {
                    o_num = o.m_VersionArrayList[i];
                }
                else
                {
                    o_num = 0;
                }
                if (i <= p_len - 1)
                {
                    p_num = p.m_VersionArrayList[i];
                }
                else
                {
                    p_num = 0;
                }
                if (o_num != p_num)
                {
                    isConformed = false;
                    break;
                }
            }
            return isConformed;
        } // End of ==

        /// <summary>
        /// The first position whose parts differ decides; all equal gives false. Parts compare as
        /// numbers, so [1, 10] &gt; [1, 9] is true at position 1.
        /// </summary>
        public static bool operator >(CompareVersion o, CompareVersion p)
        {
            int o_len = o.m_VersionArrayList.Count;
            int p_len = p.m_VersionArrayList.Count;
            int maxLen = 0;
            int o_num = 0;
            int p_num = 0;
            bool isConformed = false;

            if (o_len > p_len)
            {
                maxLen = o_len;
            }
            else
            {
                maxLen = p_len;
            }
            for (int i = 0; i < maxLen; i++)
            {
                if (i <= o_len - 1)
                {
                    o_num = o.m_VersionArrayList[i];
                }
                else
                {
                    o_num = 0;
                }
                if (i <= p_len - 1)
                {
                    p_num = p.m_VersionArrayList[i];
                }
                else
                {
                    p_num = 0;
                }
                if (o_num < p_num)
                {
                    isConformed = false;
                    break;
                }
                else if (o_num > p_num)
                {
                    isConformed = true;
                    break;
                }
            }
            return isConformed;
        } // End of >

        /// <summary>
        /// May walk the lists twice, once for &gt; and once for ==.
        /// </summary>
        public static bool operator >=(CompareVersion o, CompareVersion p)
        {
            return o > p || o == p;
        } // End of>= 

        /// <summary>
        /// Inherits the zero padding of ==, so "1.0" != "1" is false.
        /// </summary>
        public static bool operator !=(CompareVersion o, CompareVersion p)
        {
            return !(o == p);
        } // End of!=

        /// <summary>
        /// Mirror of &gt;: the first differing position decides, and equal versions give false.
        /// </summary>
        public static bool operator <(CompareVersion o, CompareVersion p)
        {
            int o_len = o.m_VersionArrayList.Count;
            int p_len = p.m_VersionArrayList.Count;
            int maxLen = 0;
            int o_num = 0;
            int p_num = 0;
            bool isConformed = false;

            if (o_len > p_len)
            {
                maxLen = o_len;
            }
            else
            {
                maxLen = p_len;
            }
            for (int i = 0; i < maxLen; i++)
            {
                if (i <= o_len - 1)
                {
                    o_num = o.m_VersionArrayList[i];
                }
                else
                {
                    o_num = 0;
                }
                if (i <= p_len - 1)
                {
                    p_num = p.m_VersionArrayList[i];
                }
                else
                {
                    p_num = 0;
                }
                if (o_num > p_num)
                {
                    isConformed = false;
                    break;
                }
                else if (o_num < p_num)
                {
                    isConformed = true;
                    break;
                }
            }
            return isConformed;
        } // End of <

        /// <summary>
        /// True for equal versions, including ones that differ only by trailing zero parts.
        /// </summary>
        public static bool operator <=(CompareVersion o, CompareVersion p)
        {
            return o < p || o == p;
        } // End of <=
    }
}
