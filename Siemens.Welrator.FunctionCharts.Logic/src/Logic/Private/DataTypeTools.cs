using System;
using ESNS = Siemens.Welrator.ES;
using ES = Siemens.Welrator.ES;
using fcLog = Siemens.Welrator.FunctionCharts.Logic;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// The core module used for handling data types.
    /// </summary>
    internal sealed class DataTypeTools : fcLog.Interfaces.IDataTypeTools
    {
        /// <summary>
        /// Global static access object.
        /// </summary>
        public static readonly DataTypeTools Instance = new DataTypeTools();

        /// <summary>
        /// Private so that Instance is the only object of this class.
        /// </summary>
        private DataTypeTools()
        {
        }

        /// <summary>
        /// Compares the two specified data types for assignment compatibility.
        /// </summary>
        public ESNS.ErrorHandling.IEsResult Compare(fcLog.Interfaces.IIecTypeInfo typeInfo1, fcLog.Interfaces.IIecTypeInfo typeInfo2)
        {
            // Compares data type and array aspects only, so subrange and Int16 differences do not
            // make the types incompatible.
            return Compare(typeInfo1, typeInfo2, fcLog.Interfaces.TypeInfoAspects.DataType | fcLog.Interfaces.TypeInfoAspects.Array);
        }

        /// <summary>
        /// Compares the two specified data types for assignment compatibility.
        /// </summary>
        public ESNS.ErrorHandling.IEsResult Compare(fcLog.Interfaces.IIecTypeInfo typeInfo1, fcLog.Interfaces.IIecTypeInfo typeInfo2, fcLog.Interfaces.TypeInfoAspects aspects)
        {
            // On a mismatch the result carries the display names of both types rather than a plain
            // failure.
            if (!TypeDef.Compare(typeInfo1, typeInfo2, aspects))
            {
                return IncompatibleDataTypes(typeInfo1, typeInfo2);
            }
            return fcLog.Common.EsResult.OK;
        }

        /// <summary>
        /// Compares the two specified IEC expressions for assignment compatibility.
        /// </summary>
        public ESNS.ErrorHandling.IEsResult Compare(ES.Interfaces.IDomainObject expression1, ES.Interfaces.IDomainObject expression2)
        {
            return Compare(expression1, expression2, fcLog.Interfaces.TypeInfoAspects.DataType | fcLog.Interfaces.TypeInfoAspects.Array);
        }

        /// <summary>
        /// Compares the two specified IEC expressions for assignment compatibility.
        /// </summary>
        public ESNS.ErrorHandling.IEsResult Compare(ES.Interfaces.IDomainObject expression1, ES.Interfaces.IDomainObject expression2, fcLog.Interfaces.TypeInfoAspects aspects)
        {
            // Each side's type may be deduced from its other assignments. The partner is excluded
            // so a side cannot borrow the type of the very expression it is compared with.
            fcLog.Interfaces.IIecTypeInfo typeInfo1 = GetTypeInfo(expression1, expression2);
            fcLog.Interfaces.IIecTypeInfo typeInfo2 = GetTypeInfo(expression2, expression1);

            // If either type cannot be found or deduced, the result is OK. Unknown types never
            // produce an incompatibility error.
            if (typeInfo1 != null && typeInfo2 != null && !TypeDef.Compare(typeInfo1, typeInfo2, aspects))
            {
                return IncompatibleDataTypes(typeInfo1, typeInfo2);
            }
            return fcLog.Common.EsResult.OK;
        }

        /// <summary>
        /// Examines the specified data type according to input, inout, output, internal.
        /// </summary>
        public fcLog.Interfaces.IecDataTypeFlags Examine(fcLog.Interfaces.IecDataType dataType)
        {
            return TypeDef.Lookup(dataType).Flags;
        }

        /// <summary>
        /// Gets the display name of a specified data type.
        /// </summary>
        public string GetName(fcLog.Interfaces.IecDataType dataType)
        {
            return TypeDef.GetName(dataType);
        }

        /// <summary>
        /// Gets the display name of a specified data type including the array and range info.
        /// </summary>
        public string GetName(fcLog.Interfaces.IIecTypeInfo typeInfo)
        {
            // The default display name includes the Int16, array and subrange aspects, matching
            // the names used in incompatibility messages.
            return TypeDef.GetName(typeInfo, fcLog.Interfaces.TypeInfoAspects.Int16 | fcLog.Interfaces.TypeInfoAspects.Array | fcLog.Interfaces.TypeInfoAspects.Subrange);
        }

        /// <summary>
        /// Gets the display name of a specified data type.
        /// </summary>
        public string GetName(fcLog.Interfaces.IIecTypeInfo typeInfo, fcLog.Interfaces.TypeInfoAspects aspects)
        {
            return TypeDef.GetName(typeInfo, aspects);
        }

        /// <summary>
        /// Checks the format of the specified value and returns the normalized value.
        /// </summary>
        public ESNS.ErrorHandling.IEsResult<string> NormalizeValue(fcLog.Interfaces.IIecTypeInfo typeInfo, string input)
        {
            TypeDef typeDef = TypeDef.Lookup(typeInfo);

            // Type should be valid here.
            if (!typeDef.IsValid)
                return new fcLog.Common.EsResult<string>(null, new fcLog.Common.EsResult(fcLog.Interfaces.ResultCode.UnsupportedDataTypeS, typeDef.Name));

            // Use parser to parse the value
            string normalizedValue;
            // The value is checked against the array bounds and subrange of this type info, not
            // just the base type's format.
            ESNS.ErrorHandling.IEsResult esResult = typeDef.NormalizeValue(input, typeInfo.GetBounds(), typeInfo.GetSubrange(), out normalizedValue);
            return new fcLog.Common.EsResult<string>(normalizedValue, esResult);
        }

        /// <summary>
        /// Checks the format of the specified value and returns the normalized value.
        /// </summary>
        public ESNS.ErrorHandling.IEsResult<object> ValueToObject(fcLog.Interfaces.IecDataType dataType, string input)
        {
            TypeDef typeDef = TypeDef.Lookup(dataType);

            // Type should be valid here.
            if (!typeDef.IsValid)
                return new fcLog.Common.EsResult<object>(null, new fcLog.Common.EsResult(fcLog.Interfaces.ResultCode.UnsupportedDataTypeS, typeDef.Name));

            // Use parser to parse the value
            object value;
            // Bounds and subrange are passed as null because only the bare data type is known
            // here.
            ESNS.ErrorHandling.IEsResult esResult = typeDef.ParseValue(input, null, null, true, out value);
            return new fcLog.Common.EsResult<object>(value, esResult);
        }

        /// <summary>
        /// Checks the format of the specified value and returns the normalized value.
        /// </summary>
        public ESNS.ErrorHandling.IEsResult<object> ValueToObject(fcLog.Interfaces.IIecTypeInfo typeInfo, string input)
        {
            TypeDef typeDef = TypeDef.Lookup(typeInfo);

            // Type should be valid here.
            if (!typeDef.IsValid)
                return new fcLog.Common.EsResult<object>(null, new fcLog.Common.EsResult(fcLog.Interfaces.ResultCode.UnsupportedDataTypeS, typeDef.Name));

            // Use parser to parse the value
            object value;
            // Unlike the IecDataType overload, this one applies the bounds and subrange of the
            // type info.
            ESNS.ErrorHandling.IEsResult esResult = typeDef.ParseValue(input, typeInfo.GetBounds(), typeInfo.GetSubrange(), true, out value);
            return new fcLog.Common.EsResult<object>(value, esResult);
        }

        /// <summary>
        /// Converts the specified object to the string representation according to the specified IecDataType.
        /// </summary>
        public string ValueToString(fcLog.Interfaces.IecDataType dataType, object value)
        {
            TypeDef typeDef = TypeDef.Lookup(dataType);
            return typeDef.FormatValue(value);
        }

        /// The specified IEC value is to be converted according to the display settings of the specified IEC Expression
        /// (might be BOOL represented by LED or timer value in ticks etc).
        /// @param expression the IEC expression (variable/constant) whose settings shall be used for converting the IEC representation to the display representation
        /// @param iecValue the string representation of the value which shall be checked/parsed and converted
        /// @return the display value obtained from the converted value
        public string ConvertIecToDisplayValue(ES.Interfaces.IDomainObject expression, string iecValue)
        {
            // Starts from the IEC value, so it is returned unchanged if the converter leaves the
            // ref argument alone.
            string displayValue = iecValue;
            ValueFormatter.ConvertDisplayValue(expression, true, ref displayValue);
            return displayValue;
        }

        /// <summary>
        /// Checks if the specified data type is compatible with the data type stored in the generic data type string.
        /// </summary>
        public bool IsCompatible(fcLog.Interfaces.IecDataType dataType, fcLog.Interfaces.IecDataType genericDataType)
        {
            return fcLog.AdvancedServices.DataTypeInfo.IsCompatible(dataType, genericDataType);
        }

        #region Implementation

        private static ESNS.ErrorHandling.IEsResult IncompatibleDataTypes(fcLog.Interfaces.IIecTypeInfo typeInfo1, fcLog.Interfaces.IIecTypeInfo typeInfo2)
        {
            // Both names use the same aspects as GetName(typeInfo), so the message matches what
            // the user sees elsewhere.
            return new fcLog.Common.EsResult(
                fcLog.Interfaces.ResultCode.IncompatibleDataTypesSS,
                TypeDef.GetName(typeInfo1, fcLog.Interfaces.TypeInfoAspects.Int16 | fcLog.Interfaces.TypeInfoAspects.Array | fcLog.Interfaces.TypeInfoAspects.Subrange),
                TypeDef.GetName(typeInfo2, fcLog.Interfaces.TypeInfoAspects.Int16 | fcLog.Interfaces.TypeInfoAspects.Array | fcLog.Interfaces.TypeInfoAspects.Subrange));
        }

        private static fcLog.Interfaces.IIecTypeInfo GetTypeInfo(ES.Interfaces.IDomainObject expression, ES.Interfaces.IDomainObject partner)
        {
            if (expression == null)
                return null;

            // The declared type info comes first. A type info whose DataType is None counts as
            // unspecified.
            fcLog.Interfaces.IIecTypeInfo typeInfo = fcLog.Common.Tools.GetService<fcLog.Interfaces.IIecTypeInfo>(expression);
            // If the type info is not specified, try to deduce it
            if (typeInfo == null || typeInfo.DataType == fcLog.Interfaces.IecDataType.None)
            {
                // Assignments where the expression is the source are tried first. Those where it
                // is the target are used only if none of them yields a type.
                typeInfo = DeduceTypeInfo(expression, true, partner);
                if (typeInfo == null)
                    typeInfo = DeduceTypeInfo(expression, false, partner);
            }
            return typeInfo;
        }

        private static fcLog.Interfaces.IIecTypeInfo DeduceTypeInfo(ES.Interfaces.IDomainObject expression, bool asSource, ES.Interfaces.IDomainObject excludedPartner)
        {
            // The using block disposes the assignment collection even when a type is returned from
            // inside the loop.
            using (ES.Interfaces.IDomainObjectCollection ioAssignments = ConnectorHelper.GetIOAssignments(expression, asSource))
            {
                if (ioAssignments != null)
                {
                    for (int i = 0; i < ioAssignments.Count; ++i)
                    {
                        // Takes the opposite end of each assignment, the expression connected to
                        // this one.
                        ES.Interfaces.IDomainObject assignedExpression = ConnectorHelper.GetAssignedExpression(ioAssignments[i], !asSource);
                        // Skipping the partner keeps a comparison from deducing a type from its
                        // own other side, which would always match.
                        if (!object.Equals(assignedExpression, excludedPartner))
                        {
                            fcLog.Interfaces.IIecTypeInfo typeInfo = fcLog.Common.Tools.GetService<fcLog.Interfaces.IIecTypeInfo>(assignedExpression);
                            // The first connected expression with a known type wins, so collection
                            // order decides when several differ.
                            if (typeInfo != null && typeInfo.DataType != fcLog.Interfaces.IecDataType.None)
                                return typeInfo;
                        }
                    }
                }
            }
            // Null when the expression has no assignments or none of them carries a known type.
            return null;
        }

        #endregion
    }
}
