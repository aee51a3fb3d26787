/*
 * Holds the catalogue of IEC data types: each entry pairs a code and a name with a generic class,
 * a help id, flags and an optional codec that parses, formats and range-checks values. Two tables
 * built lazily on the first lookup map names (plus short aliases, ignoring case) and codes to the
 * shared entries. Static helpers built on those lookups name, compare, copy and parse type
 * descriptors; instance methods parse, check and format values of one type through its codec.
 * Generic classes chain upward, and IsCompatible walks that chain to decide whether a concrete
 * type satisfies a generic one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary/>
    internal sealed class TypeDef
    {
        /// <summary/>
        private static Dictionary<string, TypeDef> s_NameTable;
        /// <summary/>
        private static TypeDef[] s_CodeTable;

        /// <summary/>
        private readonly IecDataType m_Code;
        /// <summary/>
        private readonly string m_Name;
        /// <summary/>
        private readonly IecDataType m_GenericClass;
        /// <summary/>
        private readonly int m_HelpId;
        /// <summary/>
        private readonly IecDataTypeFlags m_Flags;
        /// <summary/>
        private readonly TypeCodec m_TypeCodec;

        /// <summary/>
        private static TypeDef[] CreateInstances()
        {
            // Each row gives code, name, generic class, help id and codec; rows with a null codec
            // pass their flags explicitly, because the constructor can only derive Value and
            // Parameterizable from a codec default. Generic classes form a chain up to Any_Type,
            // whose own class is Undefined, which ends every IsCompatible walk. Row order does not
            // matter for code lookup, since Initialize places each row by its Code. Names must
            // stay unique ignoring case, or Initialize throws on the duplicate key.
            return new[] {
                new TypeDef(IecDataType.Undefined, "Undefined"),
                new TypeDef(IecDataType.Bool, "Bool", IecDataType.Any_Bit, 0x1B5C, new BoolCodec()),
                new TypeDef(IecDataType.Byte, "Byte", IecDataType.Any_Bit, 0x1B5D, new BitstringCodec(8)),
                new TypeDef(IecDataType.Char, "Char", IecDataType.Any_Char, 0x1B5E, new CharCodec(false)),
                new TypeDef(IecDataType.Word, "Word", IecDataType.Any_Bit, 0x1B6F, new BitstringCodec(16)),
                new TypeDef(IecDataType.Int, "Int", IecDataType.Any_Int, 0x1B64, new SignedIntCodec(16)),
                new TypeDef(IecDataType.DWord, "DWord", IecDataType.Any_Bit, 0x1B63, new BitstringCodec(32)),
                new TypeDef(IecDataType.DInt, "DInt", IecDataType.Any_Int, 0x1B62, new SignedIntCodec(32)),
                new TypeDef(IecDataType.Real, "Real", IecDataType.Any_Real, 0x1B66, new RealCodec()),
                new TypeDef(IecDataType.WChar, "WChar", IecDataType.Any_Char, -1, new CharCodec(true)),
                new TypeDef(IecDataType.Date, "Date", IecDataType.Any_Date, 0x1B61, new DateCodec()),
                new TypeDef(IecDataType.Time, "Time", IecDataType.Any_Duration, 0x1B6C, new TimeCodec(new IecTimeSpan(-2147483648000000), new IecTimeSpan(2147483647000000), 1000000)),
                new TypeDef(IecDataType.Time_Of_Day, "Time_Of_Day", IecDataType.Any_Date, 0x1B6B, new TimeOfDayCodec(1000000)),
                new TypeDef(IecDataType.S5Time, "S5Time", IecDataType.Any_Duration, 0x1B67, new S5TimeCodec()),
                new TypeDef(IecDataType.Counter, "Counter", IecDataType.Any_Type, 0x1B5F, new BlockNumberCodec("C", "Z")),
                new TypeDef(IecDataType.Timer, "Timer", IecDataType.Any_Type, 0x1B6D, new BlockNumberCodec("T")),
                new TypeDef(IecDataType.Date_And_Time, "Date_And_Time", IecDataType.Any_Date, 0x1B60, new DateTimeCodec(new IecDateTime(1990, 1, 1), new IecDateTime(2089, 12, 31, new IecTimeSpan(86399999000000)), 1000000)),
                new TypeDef(IecDataType.LDate, "LDate", IecDataType.Any_Date, -1, new DateCodec()),
                new TypeDef(IecDataType.LTime, "LTime", IecDataType.Any_Duration, -1, new TimeCodec(new IecTimeSpan(-9223372036854775808), new IecTimeSpan(9223372036854775807), 1)),
                new TypeDef(IecDataType.LTime_Of_Day, "LTime_Of_Day", IecDataType.Any_Date, -1, new TimeOfDayCodec(1)),
                new TypeDef(IecDataType.LDate_And_Time, "LDate_And_Time", IecDataType.Any_Date, -1, new DateTimeCodec(new IecDateTime(1970, 1, 1), new IecDateTime(2262, 4, 11, new IecTimeSpan(85636854775807)), 1)),
                new TypeDef(IecDataType.DTL, "DTL", IecDataType.Any_Date, -1, new DateTimeCodec(new IecDateTime(1970, 1, 1), new IecDateTime(2262, 4, 11, new IecTimeSpan(85636854775807)), 1)),
                new TypeDef(IecDataType.WString, "WString", IecDataType.Any_String, -1, new StringCodec(true, 16382)),
                new TypeDef(IecDataType.String, "String", IecDataType.Any_String, 0x1B68, new StringCodec(false, 254)),
                new TypeDef(IecDataType.Pointer, "Pointer", IecDataType.Any_Type, 0x1B65, IecDataTypeFlags.Value, null),
                new TypeDef(IecDataType.Any, "Any", IecDataType.Any_Type, 0x1B58, IecDataTypeFlags.Value, null),
                new TypeDef(IecDataType.Variant, "Variant", IecDataType.Any_Type, -1, IecDataTypeFlags.Value, null),
                new TypeDef(IecDataType.Array, "Array", IecDataType.Any_Derived, -1, IecDataTypeFlags.ChildItems, new ArrayCodec()),
                new TypeDef(IecDataType.Struct, "Struct", IecDataType.Any_Derived, 0x1B6A, IecDataTypeFlags.ChildItems, null),
                new TypeDef(IecDataType.Block_FB, "Block_FB", IecDataType.Any_Type, 0x1B5A, new BlockNumberCodec("FB")),
                new TypeDef(IecDataType.Block_FC, "Block_FC", IecDataType.Any_Type, 0x1B5B, new BlockNumberCodec("FC")),
                new TypeDef(IecDataType.Block_DB, "Block_DB", IecDataType.Any_Type, 0x1B59, new BlockNumberCodec("DB")),
                new TypeDef(IecDataType.Any_Type, "Any_Type", IecDataType.Undefined, -1, IecDataTypeFlags.Generic, new AnyCodec(AnyCodec.Class.Int | AnyCodec.Class.Real | AnyCodec.Class.Time | AnyCodec.Class.String | AnyCodec.Class.Date)),
                new TypeDef(IecDataType.Any_Derived, "Any_Derived", IecDataType.Any_Type, -1, IecDataTypeFlags.Generic | IecDataTypeFlags.Value, null),
                new TypeDef(IecDataType.Any_Elementary, "Any_Elementary", IecDataType.Any_Type, -1, IecDataTypeFlags.Generic, new AnyCodec(AnyCodec.Class.Int | AnyCodec.Class.Real | AnyCodec.Class.Time | AnyCodec.Class.String | AnyCodec.Class.Date)),
                new TypeDef(IecDataType.Any_Magnitude, "Any_Magnitude", IecDataType.Any_Elementary, -1, IecDataTypeFlags.Generic, new AnyCodec(AnyCodec.Class.Int | AnyCodec.Class.Real | AnyCodec.Class.Time)),
                new TypeDef(IecDataType.Any_Num, "Any_Num", IecDataType.Any_Magnitude, -1, IecDataTypeFlags.Generic, new AnyCodec(AnyCodec.Class.Int | AnyCodec.Class.Real)),
                new TypeDef(IecDataType.Any_Real, "Any_Real", IecDataType.Any_Num, -1, IecDataTypeFlags.Generic, new AnyCodec(AnyCodec.Class.Real)),
                new TypeDef(IecDataType.Any_Int, "Any_Int", IecDataType.Any_Num, -1, IecDataTypeFlags.Generic, new AnyCodec(AnyCodec.Class.Int)),
                new TypeDef(IecDataType.Any_Bit, "Any_Bit", IecDataType.Any_Elementary, -1, IecDataTypeFlags.Generic, new AnyCodec(AnyCodec.Class.Bit)),
                new TypeDef(IecDataType.Any_Date, "Any_Date", IecDataType.Any_Elementary, -1, IecDataTypeFlags.Generic, new AnyCodec(AnyCodec.Class.Date)),
                new TypeDef(IecDataType.Any_Duration, "Any_Duration", IecDataType.Any_Magnitude, -1, IecDataTypeFlags.Generic, new AnyCodec(AnyCodec.Class.Time)),
                new TypeDef(IecDataType.Any_Char, "Any_Char", IecDataType.Any_Elementary, -1, IecDataTypeFlags.Generic, new AnyCodec(AnyCodec.Class.Char)),
                new TypeDef(IecDataType.Any_String, "Any_String", IecDataType.Any_Elementary, -1, IecDataTypeFlags.Generic, new AnyCodec(AnyCodec.Class.String)),
                new TypeDef(IecDataType.SInt, "SInt", IecDataType.Any_Int, -1, new SignedIntCodec(8)),
                new TypeDef(IecDataType.LInt, "LInt", IecDataType.Any_Int, -1, new SignedIntCodec(64)),
                new TypeDef(IecDataType.USInt, "USInt", IecDataType.Any_Int, -1, new UnsignedIntCodec(8)),
                new TypeDef(IecDataType.UInt, "UInt", IecDataType.Any_Int, 0x1B6E, new UnsignedIntCodec(16)),
                new TypeDef(IecDataType.UDInt, "UDInt", IecDataType.Any_Int, -1, new UnsignedIntCodec(32)),
                new TypeDef(IecDataType.ULInt, "ULInt", IecDataType.Any_Int, -1, new UnsignedIntCodec(64)),
                new TypeDef(IecDataType.LReal, "LReal", IecDataType.Any_Real, -1, new LRealCodec()),
                new TypeDef(IecDataType.LWord, "LWord", IecDataType.Any_Bit, -1, new BitstringCodec(64)),
                new TypeDef(IecDataType.SDTime, "SDTime", IecDataType.Any_Magnitude, -1, new SDTimeCodec()),
                new TypeDef(IecDataType.StructAlarmID, "StructAlarmID", IecDataType.Any_Type, -1, new NameCodec(48, "NIL"))
            };
        }

        /// <summary/>
        private static KeyValuePair<string, IecDataType>[] GetAliases()
        {
            // Each alias resolves to the very same entry as its full name, because Initialize adds
            // it by indexing the code table. An alias that matches an existing name, ignoring
            // case, makes Initialize throw.
            return new[] {
                new KeyValuePair<string, IecDataType>("B", IecDataType.Byte),
                new KeyValuePair<string, IecDataType>("W", IecDataType.Word),
                new KeyValuePair<string, IecDataType>("DW", IecDataType.DWord),
                new KeyValuePair<string, IecDataType>("D", IecDataType.Date),
                new KeyValuePair<string, IecDataType>("T", IecDataType.Time),
                new KeyValuePair<string, IecDataType>("TOD", IecDataType.Time_Of_Day),
                new KeyValuePair<string, IecDataType>("S5T", IecDataType.S5Time),
                new KeyValuePair<string, IecDataType>("DT", IecDataType.Date_And_Time),
                new KeyValuePair<string, IecDataType>("LD", IecDataType.LDate),
                new KeyValuePair<string, IecDataType>("LT", IecDataType.LTime),
                new KeyValuePair<string, IecDataType>("LTOD", IecDataType.LTime_Of_Day),
                new KeyValuePair<string, IecDataType>("LDT", IecDataType.LDate_And_Time)
            };
        }

        /// <summary/>
        public IecDataType Code { get { return m_Code; } }

        /// <summary/>
        public string Name { get { return m_Name; } }

        /// <summary/>
        public IecDataType GenericClass { get { return m_GenericClass; } }

        /// <summary/>
        public int HelpId { get { return m_HelpId; } }

        /// <summary/>
        public IecDataTypeFlags Flags { get { return m_Flags; } }

        /// <summary/>
        public Boolean IsValid { get { return (m_Flags & IecDataTypeFlags.Valid) != 0; } }

        /// <summary/>
        public Boolean IsParameterizable { get { return (m_Flags & IecDataTypeFlags.Parameterizable) != 0; } }

        /// <summary/>
        public Boolean IsGeneric { get { return (m_Flags & IecDataTypeFlags.Generic) != 0; } }

        /// <summary/>
        public string Min { get { return FormatValue((m_TypeCodec != null) ? m_TypeCodec.Min : null); } }

        /// <summary/>
        public string Max { get { return FormatValue((m_TypeCodec != null) ? m_TypeCodec.Max : null); } }

        /// <summary/>
        private TypeDef(IecDataType code, string name)
        {
            // Used only for the Undefined row: it sets no flags, so IsValid is false and ReadName
            // rejects the entry; GenericClass keeps the enum default and there is no codec.
            m_Code = code;
            m_Name = name;
            m_HelpId = -1;
        }

        /// <summary/>
        private TypeDef(IecDataType code, string name, IecDataType genericClass, int helpId, IecDataTypeFlags flags, TypeCodec typeCodec)
        {
            m_Code = code;
            m_Name = name;
            m_GenericClass = genericClass;
            m_HelpId = helpId;
            // Every entry built through this constructor is marked Valid, which is how real types
            // are told apart from the Undefined fallback.
            m_Flags = flags | IecDataTypeFlags.Valid;
            m_TypeCodec = typeCodec;

            if (typeCodec != null)
            {
                // A codec with a default value makes the type value-bearing and allows a subrange
                // in its name; types without a codec only get the flags passed in.
                if (typeCodec.Default != null)
                    m_Flags |= IecDataTypeFlags.Value | IecDataTypeFlags.Parameterizable;
            }
        }

        /// <summary>
        /// Convenience overload for rows that need no flags beyond those the codec implies.
        /// </summary>
        private TypeDef(IecDataType code, string name, IecDataType genericClass, int helpId, TypeCodec typeCodec) :
            this(code, name, genericClass, helpId, IecDataTypeFlags.None, typeCodec)
        {
        }

        /// <summary/>
        public static TypeDef Lookup(string name)
        {
            // Both tables are built lazily on first use and are only assigned once complete, so a
            // non-null table is always fully populated.
            if (s_NameTable == null || s_CodeTable == null)
                Initialize();

            TypeDef typeDef = null;

            if (name != null)
                s_NameTable.TryGetValue(name, out typeDef);

            // A null or unknown name yields the entry at index 0 instead of null, so callers never
            // need a null check and test IsValid instead.
            return typeDef ?? s_CodeTable[0];
        }

        /// <summary/>
        public static TypeDef Lookup(IecDataType code)
        {
            if (s_CodeTable == null)
                Initialize();

            // Codes outside the table are clamped to Undefined rather than throwing.
            if (code < IecDataType.Undefined || code >= (IecDataType) s_CodeTable.Length)
                code = IecDataType.Undefined;

            // Enum values with no row leave null gaps in the code table; these also fall back to
            // index 0.
            return s_CodeTable[(int) code] ?? s_CodeTable[0];
        }

        /// <summary/>
        public static TypeDef Lookup(object dataType)
        {
            // An IecDataType is looked up by code, a type descriptor by its DataType, and anything
            // else is tried as a name; a non-string object casts to null and yields the fallback
            // entry.
            if (dataType is IecDataType)
                return Lookup((IecDataType) dataType);

            IIecTypeInfo typeInfo = dataType as IIecTypeInfo;

            return (typeInfo != null) ? Lookup(typeInfo.DataType) : Lookup(dataType as string);
        }

        /// <summary/>
        public static String GetName(object dataType)
        {
            // Unlike Lookup(object), a string argument is not resolved by name here: it casts to
            // null and, with the default aspects, produces the Undefined name.
            if (dataType is IecDataType)
                return GetName((IecDataType) dataType);

            return GetName(dataType as IIecTypeInfo);
        }

        /// <summary/>
        public static String GetName(IecDataType dataType)
        {
            TypeDef type = TypeDef.Lookup(dataType);

            return type.Name;
        }

        /// <summary/>
        public static String GetName(IIecTypeInfo typeInfo,
                                     TypeInfoAspects aspects = TypeInfoAspects.DataType | TypeInfoAspects.ChildItems | TypeInfoAspects.Bounds | TypeInfoAspects.Subrange | TypeInfoAspects.DisplayName)
        {
            if (typeInfo == null)
            {
                // Without a descriptor the Undefined name is returned only when the data type
                // aspect is requested; otherwise the result is empty.
                return ((aspects & TypeInfoAspects.DataType) != 0) ? GetName(IecDataType.Undefined) : String.Empty;
            }

            // A non-null display name replaces the whole composed name, so decorations and
            // subrange are not appended.
            if ((aspects & TypeInfoAspects.DisplayName) != 0)
            {
                String name = typeInfo.DisplayName;

                if (name != null)
                    return name;
            }

            TypeDef type = TypeDef.Lookup(typeInfo.DataType);
            String s = String.Empty;

            if ((aspects & TypeInfoAspects.DataType) != 0)
                s = type.Name;

            // The codec appends its own decoration, such as bounds or members, filtered by the
            // same aspects; types without a codec add nothing.
            s += ((type.m_TypeCodec != null) ? type.m_TypeCodec.FormatNameDecoration(typeInfo, aspects) : null);

            // A subrange is shown only when exactly two limits exist, e.g. base name "Int" with
            // limits "0" and "100" gives "Int (0..100)"; a null limit leaves that side empty.
            if ((aspects & TypeInfoAspects.Subrange) != 0)
            {
                IList<String> subrange = typeInfo.GetSubrange();

                if (subrange != null && subrange.Count == 2)
                    s = String.Concat(s, " (", subrange[0]?.ToString(CultureInfo.InvariantCulture), "..", subrange[1]?.ToString(CultureInfo.InvariantCulture), ")");
            }

            return s;
        }

        /// <summary/>
        public static Boolean IsStructured(IecDataType dataType)
        {
            TypeDef type = TypeDef.Lookup(dataType);

            return (type.Flags & IecDataTypeFlags.ChildItems) != 0;
        }

        /// <summary/>
        public static Boolean HasValue(IecDataType dataType)
        {
            TypeDef type = TypeDef.Lookup(dataType);

            return (type.Flags & IecDataTypeFlags.Value) != 0;
        }

        /// <summary/>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here.")]
        public static Boolean HasUnit(IecDataType dataType)
        {
            TypeDef type = TypeDef.Lookup(dataType);

            // Only bit-string, integer and real types carry a unit, with Bool excluded although
            // its class is Any_Bit. Word and Int give true; Bool, Char and Time give false.
            return ((type.GenericClass == IecDataType.Any_Bit || type.GenericClass == IecDataType.Any_Int || type.GenericClass == IecDataType.Any_Real) &&
                    type.Code != IecDataType.Bool);
        }

        /// <summary>
        /// Compares two type descriptors for compatibility or equality.
        /// </summary>
        /// <param name="typeInfo1">
        /// The first type descriptor to compare.
        /// </param>
        /// <param name="typeInfo2">
        /// The second type descriptor to compare.
        /// </param>
        /// <param name="aspects">
        /// Defines what is to be compared (and how).
        /// </param>
        /// <returns>
        /// <c>true</c> if <paramref name="typeInfo1"/> is compatible to (<see cref="TypeInfoAspects.DataType"/> only)
        /// or equal to <paramref name="typeInfo2"/> w.r.t. the specified <paramref name="aspects"/>, <c>false</c> otherwise.
        /// </returns>
        public static Boolean Compare(IIecTypeInfo typeInfo1,
                                      IIecTypeInfo typeInfo2,
                                      TypeInfoAspects aspects = TypeInfoAspects.DataType | TypeInfoAspects.ChildItems)
        {
            // Two null descriptors are not equal; only the same reference shortcuts to true.
            if (typeInfo1 == null || typeInfo2 == null)
                return false;
            if (typeInfo1 == typeInfo2)
                return true;

            IecDataType dataType1 = typeInfo1.DataType;
            IecDataType dataType2 = typeInfo2.DataType;

            // Different codes only match when IsCompatible is requested and one side is generic;
            // the concrete side must then reach the generic code through its class chain.
            if ((aspects & TypeInfoAspects.DataType) != 0 && dataType1 != dataType2)
            {
                if ((aspects & TypeInfoAspects.IsCompatible) != 0)
                {
                    TypeDef type1 = TypeDef.Lookup(dataType1);
                    TypeDef type2 = TypeDef.Lookup(dataType2);

                    // A compatibility match returns at once, skipping the member, bounds, subrange
                    // and display-name checks. Example: Int against Any_Num walks Int, Any_Int,
                    // Any_Num and succeeds.
                    if (type1.IsGeneric)
                        return type2.IsCompatible(dataType1);
                    if (type2.IsGeneric)
                        return type1.IsCompatible(dataType2);
                }

                return false;
            }

            // Members are compared by position; a null member list counts as zero members, so null
            // and empty lists match.
            if ((aspects & TypeInfoAspects.ChildItems) != 0)
            {
                IList<IIecTypeMemberInfo> members1 = typeInfo1.GetMembers();
                IList<IIecTypeMemberInfo> members2 = typeInfo2.GetMembers();
                int length1 = (members1 != null) ? members1.Count: 0;
                int length2 = (members2 != null) ? members2.Count: 0;

                if (length1 != length2)
                {
                    return false;
                }

                for (int i = 0; i < length1; i++)
                {
                    // Member names matter, case-insensitively, only for structs; for other types
                    // such as arrays only member types are compared.
                    if (dataType1 == IecDataType.Struct)
                    {
                        if (String.Compare(members1[i].Name, members2[i].Name, StringComparison.OrdinalIgnoreCase) != 0)
                            return false;
                    }

                    // Nested members are always compared strictly: exact data type, children,
                    // bounds and subrange, with no compatibility and no display name, whatever the
                    // caller asked for.
                    if (!Compare(members1[i].GetTypeInfo(), members2[i].GetTypeInfo(),
                                 TypeInfoAspects.DataType | TypeInfoAspects.ChildItems | TypeInfoAspects.Bounds | TypeInfoAspects.Subrange))
                    {
                        return false;
                    }
                }
            }

            // Bounds are first passed through the type's codec, so each side is compared in
            // normalised form.
            if ((aspects & TypeInfoAspects.Bounds) != 0)
            {
                IList<Int32> bounds1 = GetNormalizedBounds(typeInfo1);
                IList<Int32> bounds2 = GetNormalizedBounds(typeInfo2);
                Int32 length1 = (bounds1 != null) ? bounds1.Count: 0;
                Int32 length2 = (bounds2 != null) ? bounds2.Count: 0;

                if (length1 != length2)
                    return false;

                for (Int32 i = 0; i < length1; i++)
                {
                    if (bounds1[i] != bounds2[i])
                        return false;
                }
            }

            // Subrange limits are compared as strings with ordinal, case-sensitive equality, so
            // limits that differ only in spelling do not match.
            if ((aspects & TypeInfoAspects.Subrange) != 0)
            {
                IList<String> subrange1 = typeInfo1.GetSubrange();
                IList<String> subrange2 = typeInfo2.GetSubrange();
                Int32 sublength1 = (subrange1 != null) ? subrange1.Count: 0;
                Int32 sublength2 = (subrange2 != null) ? subrange2.Count: 0;

                if (sublength1 != sublength2)
                    return false;

                for (Int32 i = 0; i < sublength1; i++)
                {
                    if (subrange1[i] != subrange2[i])
                        return false;
                }
            }

            // Display names compare ignoring case; two null names count as equal.
            if ((aspects & TypeInfoAspects.DisplayName) != 0)
            {
                if (String.Compare(typeInfo1.DisplayName, typeInfo2.DisplayName, StringComparison.OrdinalIgnoreCase) != 0)
                    return false;
            }

            return true;
        }

        /// <summary/>
        public static IIecTypeInfo Copy(IIecTypeInfo source)
        {
            // Deep copy: members are copied recursively and lists become fresh arrays, so the copy
            // shares no lists with the source.
            if (source == null)
                return null;

            IList<IIecTypeMemberInfo> members = source.GetMembers();
            IecTypeMemberInfo[] copiedMembers = null;

            if (members != null)
            {
                copiedMembers = new IecTypeMemberInfo[members.Count];

                for (Int32 i = 0; i < members.Count; i++)
                {
                    IIecTypeMemberInfo member = members[i];

                    // Each member's type is copied through this same method, so nested structures
                    // are duplicated at every level.
                    copiedMembers[i] = new IecTypeMemberInfo(member.Name, Copy(member.GetTypeInfo()));
                }
            }

            return new IecTypeInfo(source.DataType, source.DisplayName,
                                   CopyList(source.GetSubrange()), CopyList(source.GetBounds()), copiedMembers);
        }

        /// <summary/>
        public static IEsResult ParseName(String name, out IIecTypeInfo typeInfo)
        {
            InputScanner input = new InputScanner(name);
            IEsResult result = TypeDef.ReadName(input, out typeInfo);

            // A valid name must take up the whole string; any trailing text left after SkipSpace
            // turns success into InvalidTypeInfo.
            if (result.IsOK && !input.SkipSpace())
                return new EsResult(ResultCode.InvalidTypeInfo, name);

            return result;
        }

        /// <summary/>
        public static IEsResult ReadName(InputScanner input, out IIecTypeInfo typeInfo)
        {
            typeInfo = null;
            input.SkipSpace();

            String name = input.ReadName();
            // Lookup accepts full names and aliases ignoring case; an unknown name falls back to
            // the entry at index 0, and IsValid rejects it unless that entry is Valid.
            TypeDef type = TypeDef.Lookup(name);
            if (!type.IsValid)
                return new EsResult(ResultCode.InvalidTypeInfo, name);

            IList<Int32> bounds = null;
            IList<IIecTypeMemberInfo> members = null;
            // The codec reads any decoration following the name, such as bounds or members;
            // without a codec the result stays null, which IsNullOrOK accepts.
            IEsResult result = type.m_TypeCodec?.ReadNameDecoration(input, name, out bounds, out members);
            if (!result.IsNullOrOK())
                return result;

            IList<String> subrange = null;

            // A parenthesised subrange is read only for a non-generic type that takes parameters
            // and has no bounds or members, e.g. "Int (0..100)".
            if (bounds == null && members == null && type.IsParameterizable && !type.IsGeneric && input.SkipSpaceAndChar('('))
            {
                Object lo, hi;

                result = ValueParser.ReadRange(input, type, false, out lo, out hi);
                if (!result.IsOK)
                    return result;

                if (!input.SkipSpaceAndChar(')'))
                    return new EsResult(ResultCode.InvalidSyntax, input.Pos + 1, type.Name);

                // Limits are stored in the type's own canonical formatting, so later comparisons
                // and parsing see one spelling; an omitted limit stays null.
                subrange = new[] { (lo != null) ? type.FormatValue(lo) : null,
                                   (hi != null) ? type.FormatValue(hi) : null };
            }

            // The descriptor carries no display name; bounds, members and subrange come from the
            // decoration and range just read.
            typeInfo = new IecTypeInfo(type.Code, null, subrange, bounds, members);
            return EsResult.OK;
        }

        /// <summary/>
        public override String ToString()
        {
            return String.Format("{0}({1})", GetType().Name, m_Name);
        }

        /// <summary/>
        public IEsResult ParseValue(String valueString, IList<Int32> bounds, IList<String> subrange, Boolean strict, out Object value)
        {
            Int32 length = -1;

            // A length limit applies only with exactly one bound; otherwise -1 means no length
            // check.
            if (bounds != null && bounds.Count == 1)
                length = bounds[0];

            IComparable lo = null;
            IComparable hi = null;

            // Subrange strings are parsed back into values of this type so they can be compared
            // with the parsed value; limits that fail to parse become null.
            if (subrange != null && subrange.Count == 2)
            {
                lo = ReadSubrangeValue(subrange[0]);
                hi = ReadSubrangeValue(subrange[1]);
            }

            // An empty input means the default value: no codec gives ElementHasNoValue; otherwise
            // the subrange keeps the default inside its limits.
            if (String.IsNullOrEmpty(valueString))
            {
                if (m_TypeCodec == null)
                {
                    value = null;
                    return EsResult.ElementHasNoValue;
                }

                // The lower limit wins when present; failing that, an upper limit below the codec
                // default is used, so e.g. a subrange ending at a value under the default yields
                // that upper limit.
                if (lo != null)
                    value = lo;
                else if (hi != null && hi.CompareTo(m_TypeCodec.Default) < 0)
                    value = hi;
                else
                    value = m_TypeCodec.Default;

                return EsResult.OK;
            }

            InputScanner input = new InputScanner(valueString);
            IEsResult result = ReadValue(input, length, lo, hi, strict, out value);

            // After a successful parse, anything left in the input other than whitespace is a
            // syntax error reported at the 1-based scanner position.
            if (result.IsNotNullAndOK())
            {
                if (!input.SkipSpace() || (result == null))
                    return new EsResult(ResultCode.InvalidSyntax, input.Pos + 1, m_Name);
            }

            return result;
        }

        /// <summary/>
        public IEsResult ReadValue(InputScanner input, Int32 length, IComparable lo, IComparable hi, Boolean strict, out Object value)
        {
            value = null;
            input.SkipSpace();

            // An optional prefix names a type whose literal syntax is used; it is resolved through
            // the name table, aliases included.
            String prefix = ValueParser.ReadPrefix(input);

            if (prefix != null)
            {
                TypeDef type;

                // Instances only exist after Initialize has filled both tables, so this check does
                // not build them.
                if (s_NameTable == null || !s_NameTable.TryGetValue(prefix, out type))
                    return new EsResult(ResultCode.InvalidTypeInfo, prefix);

                input.SkipSpace();

                // A prefix naming a different type is allowed only if that type takes values and
                // its class chain reaches this type, e.g. a concrete type read under a generic
                // one.
                if (type.Code != m_Code)
                {
                    if (!type.IsParameterizable || !type.IsCompatible(m_Code))
                        return new EsResult(ResultCode.InvalidDataType, m_Name);

                    Object prefixValue;
                    // The value is read with the prefixed type's own syntax, with no length or
                    // range limits, honouring the caller's strictness.
                    IEsResult result = type.ReadValueAndGenerateResult(input, -1, null, null, strict, out prefixValue);

                    if (result == null || !result.IsOK)
                        return result;

                    // The value is formatted by the prefixed type and re-read strictly by this
                    // type, so both codecs must agree on the text; any failure becomes
                    // InvalidDataType.
                    String suffix = type.FormatValue(prefixValue);
                    InputScanner subinput = new InputScanner(suffix);

                    result = ReadValueAndGenerateResult(subinput, length, lo, hi, true, out value);
                    if (!result.IsOK)
                        return new EsResult(ResultCode.InvalidDataType, m_Name);

                    return EsResult.OK;
                }
            }

            // With no prefix, or a prefix naming this same type, the value is read directly after
            // the prefix.
            return ReadValueAndGenerateResult(input, length, lo, hi, strict, out value);
        }

        /// <summary/>
        public String FormatValue(Object value)
        {
            try
            {
                // "#?" marks a value that cannot be shown: no codec, a null value, or a value of a
                // runtime type the codec cannot cast.
                return ((m_TypeCodec != null) && (value != null)) ? m_TypeCodec.FormatValue(value) : "#?";
            }
            catch (InvalidCastException)
            {
            }

            return "#?";
        }

        /// <summary/>
        public IEsResult NormalizeValue(String input, IList<Int32> bounds, IList<String> subrange, out String normalizedValue)
        {
            Object value;
            // Normalising parses strictly and reformats, so a valid input comes back in canonical
            // form; on failure the output is null and the error is passed through.
            IEsResult result = ParseValue(input, bounds, subrange, true, out value);

            normalizedValue = result.IsOK ? FormatValue(value) : null;
            return result;
        }

        /// <summary/>
        public Boolean IsCompatible(IecDataType genericDataType)
        {
            // Compatibility walks the class chain one level per call, e.g. Int, Any_Int, Any_Num,
            // Any_Magnitude, Any_Elementary, Any_Type; it stops as soon as a class is not Valid,
            // as Undefined is.
            if (m_Code == genericDataType)
                return true;

            TypeDef genericClass = TypeDef.Lookup(m_GenericClass);

            return (genericClass.IsValid && genericClass.IsCompatible(genericDataType));
        }

        /// <summary/>
        public IEsResult CheckBounds(IList<Int32> bounds)
        {
            // Without a codec, any bounds are rejected as ElementHasNoValue, while null bounds
            // pass.
            return (m_TypeCodec != null) ? m_TypeCodec.CheckBounds(bounds) : (bounds != null) ? EsResult.ElementHasNoValue : EsResult.OK;
        }

        /// <summary/>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "Reviewed. Suppression is OK here.")]
        private IEsResult ReadValueAndGenerateResult(InputScanner input, Int32 length, IComparable lo, IComparable hi, Boolean strict, out Object value)
        {
            value = null;

            if (m_TypeCodec == null)
                return EsResult.ElementHasNoValue;

            // Missing limits default to the codec's own Min and Max, so the type's natural range
            // is always checked.
            lo = lo ?? m_TypeCodec.Min;
            hi = hi ?? m_TypeCodec.Max;

            // The codec's status decides the result; only Ok carries a value.
            ParseResult<Object> result = m_TypeCodec.ReadValue(input);
            ParseStatus status = result.Status;

            switch (status)
            {
                case ParseStatus.Ok:
                    IEsResult result2 = m_TypeCodec.CheckLength(result.Value, length);
                    if (!result2.IsOK)
                        return result2;

                    // CompareTo on the limits checks the value: lo greater than the value or hi
                    // less than it is out of range, and the error reports both limits formatted.
                    if (((lo != null) && (lo.CompareTo(result.Value) > 0)) ||
                        ((hi != null) && (hi.CompareTo(result.Value) < 0)))
                    {
                        return new EsResult(ResultCode.ValueOutOfRange, FormatValue(lo), FormatValue(hi));
                    }

                    value = result.Value;
                    return EsResult.OK;

                // Nop means nothing recognisable was read; strict callers get a syntax error at
                // the 1-based position.
                case ParseStatus.Nop:
                    if (strict)
                        return new EsResult(ResultCode.InvalidSyntax, input.Pos + 1, m_Name);

                    // In non-strict mode a null result means no value was read, with value left
                    // null; callers must handle null as well as error results.
                    return null;

                case ParseStatus.Syntax:
                    return new EsResult(ResultCode.InvalidSyntax, input.Pos + 1, m_Name);

                case ParseStatus.Range:
                    // For Bool an out-of-range result is reported as an invalid constant instead
                    // of min and max limits.
                    if (m_Code == IecDataType.Bool)
                        return new EsResult(ResultCode.InvalidBoolConstant, m_Name);

                    return new EsResult(ResultCode.ValueOutOfRange, FormatValue(lo), FormatValue(hi));

                case ParseStatus.Precision:
                    return new EsResult(ResultCode.PrecisionLoss, m_Name);

                case ParseStatus.Incompatible:
                    return new EsResult(ResultCode.InvalidDataType, m_Name);

                // Any status without a case is reported as internal corruption with a fixed
                // identifier.
                default:
                    return new EsResult(ResultCode.InternallyCorrupted, "0DDC6639-CD68-4AE2-847C-6B3C8128FBFD");
            }
        }

        /// <summary/>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "Reviewed. Suppression is OK here.")]
        private IComparable ReadSubrangeValue(String valueString)
        {
            if (valueString == null)
                return null;

            Object value;
            InputScanner input = new InputScanner(valueString);

            // Subrange limits are read non-strictly and errors are ignored: an unreadable limit
            // simply yields null and imposes no bound.
            ReadValue(input, -1, null, null, false, out value);

            return value as IComparable;
        }

        /// <summary/>
        private static void Initialize()
        {
            TypeDef[] instances = CreateInstances();
            KeyValuePair<String, IecDataType>[] aliases = GetAliases();

            // Names are keyed ignoring case, so "int", "INT" and "Int" all find the same entry.
            Dictionary<String, TypeDef> nameTable = new Dictionary<String, TypeDef>(instances.Length + aliases.Length, StringComparer.OrdinalIgnoreCase);
            IecDataType maxDataType = IecDataType.Undefined;

            foreach (TypeDef type in instances)
            {
                // Dictionary.Add throws on a duplicate name, so a clash between rows stops
                // initialisation.
                nameTable.Add(type.Name, type);

                if (type.Code > maxDataType)
                    maxDataType = type.Code;
            }

            // The code table is sized by the largest code used, and codes without a row stay null.
            TypeDef[] codeTable = new TypeDef[(Int32) maxDataType + 1];

            foreach (TypeDef type in instances)
                codeTable[(Int32) type.Code] = type;

            // Aliases are added after all names, sharing the entry stored under their code.
            foreach (KeyValuePair<String, IecDataType> pair in aliases)
                nameTable.Add(pair.Key, codeTable[(Int32) pair.Value]);

            // Both tables are published only after they are completely built, so the null checks
            // in Lookup never see a half-filled table.
            s_NameTable = nameTable;
            s_CodeTable = codeTable;
        }

        /// <summary/>
        private static IList<Int32> GetNormalizedBounds(IIecTypeInfo typeInfo)
        {
            IList<Int32> bounds = typeInfo.GetBounds();
            TypeDef typeDef = TypeDef.Lookup(typeInfo.DataType);

            // Types without a codec keep their raw bounds; otherwise the codec's NormalizeBounds
            // decides the form used in Compare.
            if (typeDef.m_TypeCodec != null)
            {
                bounds = typeDef.m_TypeCodec.NormalizeBounds(bounds);
            }

            return bounds;
        }

        /// <summary/>
        private static IList<T> CopyList<T>(IList<T> source)
        {
            if (source == null)
                return null;

            // The copy is a new array of the same length; a null source stays null.
            T[] clone = new T[source.Count];

            source.CopyTo(clone, 0);
            return clone;
        }
    }
}
