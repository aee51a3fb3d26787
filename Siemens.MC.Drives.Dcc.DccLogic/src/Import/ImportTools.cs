using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using System;
using System.Xml.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.Import
{
    static class ImportTools
    {
        /// <summary>
        /// Worked example: oldX 100 becomes 98, then (98 * 15/16 - 6) * 1.15 = 98.76, rounded to
        /// 99, plus 20 gives 119. With chartPartition 1 the same block lands at 544.
        /// </summary>
        public static int GetNewXPosition(int oldX, int chartPartition = 0)
        {
            // in the following code we assume that the coordinates of the die center
            oldX = oldX - 2;
            // We divide the area by two, because the resolution was twice as high as it is 
            // now. We take a little less, so that the elements don't stick.
            // We also move everything to the left, because we do not count in the right
            // margin, where 1/8 of the die space remains free.
            int newX = (int)Math.Round((oldX * (15.0 / 16.0) - 6) * (1.15));

            // shift the entire block 
            // this part of the code is shifting whole position of a chart elements.
            if (oldX <= 174)
            {
                newX += 20;
            }
            else
            {
                newX += 55;
            }
            // Each chart partition is placed 425 units further right than the previous one.
            newX += (425 * chartPartition);

            return newX;
        }

        /// <summary>
        /// Maps three bands of old Y (below 60, 60–119, 120–179) onto separate new bands and
        /// inverts Y inside each one. For example, 10 gives 252, 70 gives 152 and 130 gives 52. Any
        /// oldY of 180 or more falls through with newY 0 and returns -8.
        /// </summary>
        public static int GetNewYPosition(int oldY)
        {
            int newY = 0;
            if (oldY < 60)
            {
                newY = 360 - oldY - 90; // x0 = 360, b = 90
            }
            else if (oldY < 120)
            {
                newY = 240 - (oldY - 60) - 70; // x0 = 240, b = 70
            }
            else if (oldY < 180)
            {
                newY = 120 - (oldY - 120) - 50; // x0 = 120, b = 50
            }
            return newY - 8;
        }

        /// <summary>
        /// Only the first two dot-separated parts are read, so "2.1.5" gives 2.1. Each part must
        /// fit in a byte (0 to 255), or the format-version parse error is thrown.
        /// </summary>
        public static Version GetFormatVersion(string importedFormatVersion)
        {
            string[] splitVersion = importedFormatVersion.Split('.');
            if (!byte.TryParse(splitVersion[0], out byte majorFormatVersion))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_CouldNotParseFormatVersion);
            }

            if (!byte.TryParse(splitVersion[1], out byte minorFormatVersion))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_CouldNotParseFormatVersion);
            }

            return new Version(majorFormatVersion, minorFormatVersion);
        }

        /// <summary>
        /// A null element, a missing required attribute or an empty required attribute (unless
        /// allowEmpty) is passed to EmptyImportExceptionSink. When the sink returns, a missing
        /// attribute or element gives null and an empty one gives its empty value.
        /// </summary>
        public static string GetAttribute(XElement element, string attribute, bool required = true, bool unescape = false, bool allowEmpty = false)
        {
            XAttribute attrib = null;
            if (element == null)
            {
                DummyFunctionForSQ.EmptyImportExceptionSink(SinamicsResultCode.Import_Error_XmlParseError);
            }
            else
            {
                attrib = element.Attribute(attribute);
            }

            if (attrib != null)
            {
                if (required && !allowEmpty && String.IsNullOrEmpty(attrib.Value))
                    DummyFunctionForSQ.EmptyImportExceptionSink(SinamicsResultCode.Import_Error_XmlParseError);
                // This reverses the percent-escaping that the attribute fixers apply with
                // Uri.EscapeDataString.
                if (unescape)
                    return Uri.UnescapeDataString(attrib.Value);
                return attrib.Value;
            }

            // required attribute is missing
            if (required)
            {
                DummyFunctionForSQ.EmptyImportExceptionSink(SinamicsResultCode.Import_Error_XmlParseError);
                return null;
            }

            // Return default value
            return null;
        }

        public static int GetAttributeInt(XElement element, string attribute, bool required = true, int defaultValue = 0)
        {
            // get value from attribute
            string sValue = GetAttribute(element, attribute, required);

            // TryParse fails on null, so a missing attribute and an unparsable one both yield
            // defaultValue.
            if (int.TryParse(sValue, out int value))
                return value;
            else
                return defaultValue;
        }

        public static ushort GetAttributeUshort(XElement element, string attribute, bool required = true, ushort defaultvalue = 0)
        {
            string sValue = GetAttribute(element, attribute, required);

            if (ushort.TryParse(sValue, out ushort value))
                return value;
            else
                return defaultvalue;
        }

        /// <summary>
        /// bool.TryParse accepts "true" and "false" in any letter case. Apart from that, only "0"
        /// reads as false, and any other non-empty text such as "1" or "yes" reads as true. Null or
        /// empty gives defaultValue.
        /// </summary>
        public static bool GetAttributeBool(XElement element, string attribute, bool required = true, bool defaultValue = false)
        {
            string sValue = GetAttribute(element, attribute, required);

            if (!string.IsNullOrEmpty(sValue))
            {
                if (bool.TryParse(sValue, out bool outValue))
                {
                    return outValue;
                }
                else
                {
                    if (sValue == "0")
                        return false;
                    else
                        return true;
                }
            }
            else
            {
                return defaultValue;
            }
        }

        internal static uint GetAttributeUint(XElement element, string attribute, bool required = true, uint defaultValue = 0)
        {
            string sValue = GetAttribute(element, attribute, required);

            if (uint.TryParse(sValue, out uint value))
                return value;
            else
                return defaultValue;
        }

        /// <summary>
        /// Gives null by default when the attribute is missing or not a valid uint, so absence can
        /// be told apart from 0.
        /// </summary>
        public static uint? GetAttributeUintOrNull(XElement element, string attribute, bool required, uint? defaultValue = null)
        {
            string sValue = GetAttribute(element, attribute, required);

            if (uint.TryParse(sValue, out uint value))
                return value;
            else
                return defaultValue;
        }
        
        internal static byte GetAttributeByte(XElement element, string attribute, bool required = true, byte defaultValue = 0)
        {
            string sValue = GetAttribute(element, attribute, required);

            if (byte.TryParse(sValue, out byte value))
                return value;
            return defaultValue;
        }

        internal static sbyte GetAttributeSByte(XElement element, string attribute, bool required = true, sbyte defaultValue = 0)
        {
            string sValue = GetAttribute(element, attribute, required);

            if (sbyte.TryParse(sValue, out sbyte value))
                return value;
            return defaultValue;
        }

        /// <summary>
        /// Sinks get a "p" prefix and sources an "r" prefix: address 2900 gives "p2900" or "r2900".
        /// </summary>
        public static string GenerateParameterName(bool isSink, ushort parameterAddress)
        {
            return (isSink ? 'p' : 'r') + parameterAddress.ToString(DccConstants.DccCultureInfo);
        }

    }
}
