/*
 * Wraps one external-variable domain object so that chart connections can refer to drive
 * parameters, either as a resolved connection or as a textual reference flagged by a leading "!"
 * in the name. All extra state sits in one custom attribute set on the wrapped object, and the
 * properties read or write it directly, so copies of the struct share that state.
 * GetOrCreateExternalVariable finds a matching variable or creates one. It normalizes the address,
 * looks up the parameter with a header fallback, and checks whether the partner may connect to it.
 * ResolveInputReference and ResolveOutputReference later refresh the parameter text and the
 * textual flag against the current drive configuration. Rename and renumber helpers rebuild the
 * stored name.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.HookHandlers;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// A value-type wrapper whose only field is the wrapped domain object, so copying it copies the
    /// reference, not the data. A default instance has a null DomainObject, and callers such as
    /// ResolveOutputReference test for that.
    /// </summary>
    internal struct UExternalVariable : IObjectInfo, IEquatable<UExternalVariable>, IExternalVariable
    {
        #region Fields
        /// <summary>
        /// A name that starts with this prefix marks a textual reference. The name is the only
        /// place that flag is stored, so IsTextualReference, NameWithoutTextualConnectionMarker and
        /// IsTextualAddress all test for it.
        /// </summary>
        private const string TextualConnectionMarker = "!";
        /// <summary>
        /// Every custom attribute of the external variable (input flag, data type, parameter texts,
        /// referenced parameter) is read and written under this one set id. Values stored under
        /// another id would not be seen by these properties.
        /// </summary>
        private const int ExtVarCustomAttrSetId = 701;
        /// <summary>
        /// Separates the drive object name from the parameter name in names built for global
        /// connections. The same ": " text appears literally in s_DriveObjectNameExchanger, so the
        /// two must match.
        /// </summary>
        private static readonly string DriveObjParamNameSeparator = ": ";
        /// <summary>
        /// Matches a name built for a global connection, with or without the leading marker. Group
        /// 1 greedily captures everything up to the last ": " that comes before an r or p and one
        /// to five digits. For example, "!DO_2: r2050[1]" gives group 1 = "DO_2".
        /// </summary>
        private static readonly Regex s_DriveObjectNameExchanger = new Regex(
                                                @"^!?(.*): (r|p){1}\d{1,5}.*",
                                                RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// Matches a dot followed by digits so that a bit suffix can be dropped. For example,
        /// "r2090.3" becomes "r2090". Every such match in the string is removed.
        /// </summary>
        private static readonly Regex s_BitFromAddressRemover = new Regex(
                                        @"\.\d+",
                                        RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// The wrapped external variable. It is set only in the constructor, after its type has
        /// been checked.
        /// </summary>
        private readonly IDomainObject m_ExternalVariable;
        #endregion //Fields

        #region Properties
        public IDomainObject DomainObject
        {
            get
            {
                return m_ExternalVariable;
            }
        }

        /// <summary>
        /// Assignments stored under the as-source relation, meaning those where this variable feeds
        /// a chart input.
        /// </summary>
        public IEnumerable<IDomainObject> ConnectedSourceAssignments
        {
            get
            {
                return GetConnectedAssignments(whereThisExtVarServesAsSource: true);
            }
        }

        /// <summary>
        /// Assignments stored under the as-sink relation, meaning those where a chart output feeds
        /// this variable.
        /// </summary>
        public IEnumerable<IDomainObject> ConnectedSinkAssignments
        {
            get
            {
                return GetConnectedAssignments(whereThisExtVarServesAsSource: false);
            }
        }

        #region IExternalVariable Properties
        /// <summary>
        /// The name of the textual external reference.
        /// </summary>
        public string Name
        {
            get
            {
                // The name also carries the textual-reference marker, so it may start with "!".
                return m_ExternalVariable.GetAttribute(DomainObjectIds.ExternalVariable.Attributes.Name).ToString();
            }

            set
            {
                m_ExternalVariable.SetAttribute(DomainObjectIds.ExternalVariable.Attributes.Name, value);
            }
        }

        public string NameWithoutTextualConnectionMarker
        {
            // Strips exactly one leading marker: "!DO_2: p1000" gives "DO_2: p1000", and "!!x"
            // gives "!x".
            get
            {
                if (Name.StartsWith(TextualConnectionMarker))
                {
                    return Name.Substring(TextualConnectionMarker.Length);
                }
                return Name;
            }
        }

        /// <summary>
        /// IsInput determines whether an extvar has an assignment where it is either a source or a sink.
        /// </summary>
        public bool IsInput
        {
            get
            {
                // A missing attribute counts as true, so a variable that never had the flag
                // written behaves as an input.
                object isInputObj = m_ExternalVariable
                                        .GetCustomAttributeSet(ExtVarCustomAttrSetId)
                                        .GetAttribute(SinamicsTargetAttributes.s_ExtVarIsInput);
                return isInputObj == null || (bool)isInputObj;
            }

            set
            {
                m_ExternalVariable
                  .GetCustomAttributeSet(ExtVarCustomAttrSetId)
                  .SetAttribute(SinamicsTargetAttributes.s_ExtVarIsInput, value);
            }
        }

        public bool IsBicoSink
        {
            get
            {
                // Because IsBico returns true, this has the same value as IsInput.
                return this.IsBico && this.IsInput;
            }
        }

        public bool IsBico
        {
            get
            {
                return true;
            }
        }

        public DccBicoAddress BicoAddress
        {
            get
            {
                // Absolute address computed from the referenced parameter alone.
                return this.ReferencedParameter.CalculateAbsoluteBicoAddress();
            }
        }

        public DccBicoAddress RelativeBicoAddress
        {
            get
            {
                // Address relative to the drive object of the chart that owns this variable.
                return this.ReferencedParameter.CalculateRelativeBicoAddress(this.MyDriveObjectId);
            }
        }

        /// <summary>
        /// The referenced internal parameter - not initialized if the external variable is "textual reference".
        /// </summary>
        public BicoParameterReference ReferencedParameter
        {
            get
            {
                // Each read builds a new reference from the stored attributes and this chart's
                // drive object id. It is not cached, so every read pays the cost of walking parent
                // objects through MyDriveObjectId.
                return new BicoParameterReference(
                                m_ExternalVariable.GetCustomAttributeSet(ExtVarCustomAttrSetId),
                                MyDriveObjectId);
            }

            private set
            {
                // The private setter writes the reference into the shared attribute set. Within
                // this struct, only CreateExternalVariable uses it.
                BicoParameterReference parameterReference = value;
                ICustomAttributeSet attribSet = m_ExternalVariable.GetCustomAttributeSet(ExtVarCustomAttrSetId);
                parameterReference.PersistToAttribSet(attribSet);
            }
        }

        public acxdatatype AcxDataType
        {
            get
            {
                // The value is stored as a byte by the setter and read back as the enum. A missing
                // attribute gives UNDEF.
                object externalVarAcxDataTypeObject = m_ExternalVariable
                                .GetCustomAttributeSet(ExtVarCustomAttrSetId)
                                .GetAttribute(SinamicsTargetAttributes.s_ExtVarAcxDataType);
                if (externalVarAcxDataTypeObject != null)
                {
                    return (acxdatatype)externalVarAcxDataTypeObject;
                }
                return acxdatatype.UNDEF;
            }

            set
            {
                m_ExternalVariable
                    .GetCustomAttributeSet(ExtVarCustomAttrSetId)
                    .SetAttribute(SinamicsTargetAttributes.s_ExtVarAcxDataType, (byte)value);
            }
        }

        public bool ConnectableIntAsFloat
        {
            get
            {
                // A missing attribute reads as false.
                object connectableIntAsFloatObject = m_ExternalVariable
                                .GetCustomAttributeSet(ExtVarCustomAttrSetId)
                                .GetAttribute(SinamicsTargetAttributes.s_ExtVarConnectableIntAsFloat);
                return connectableIntAsFloatObject != null && (bool)connectableIntAsFloatObject;
            }

            set
            {
                m_ExternalVariable
                    .GetCustomAttributeSet(ExtVarCustomAttrSetId)
                    .SetAttribute(SinamicsTargetAttributes.s_ExtVarConnectableIntAsFloat, value);
            }
        }

        public bool Traceable
        {
            get
            {
                // A missing attribute reads as false.
                object isTraceableObject = m_ExternalVariable
                                .GetCustomAttributeSet(ExtVarCustomAttrSetId)
                                .GetAttribute(SinamicsTargetAttributes.s_ExtVarTraceable);
                return isTraceableObject != null && (bool)isTraceableObject;
            }
            set
            {
                m_ExternalVariable
                    .GetCustomAttributeSet(ExtVarCustomAttrSetId)
                    .SetAttribute(SinamicsTargetAttributes.s_ExtVarTraceable, value);
            }
        }

        /// <summary>
        /// Gets or sets if this textual external reference is textual or not.
        /// </summary>
        public bool IsTextualReference
        {
            get
            {
                return Name.StartsWith(TextualConnectionMarker);
            }

            set
            {
                // The name changes only when the flag actually changes, so setting the same value
                // twice leaves the name alone. For example, true on "DO_2: p1000" gives "!DO_2:
                // p1000", and false gives it back.
                bool isTextual = this.IsTextualReference;
                if (value && !isTextual)
                {
                    Name = TextualConnectionMarker + Name;
                }
                else if (!value && isTextual)
                {
                    Name = this.NameWithoutTextualConnectionMarker;
                }
            }
        }

        /// <summary>
        /// Contains the parameter text of the referenced parameter - is used for comment in code gen.
        /// </summary>
        public string ParameterText
        {
            get
            {
                // A missing attribute reads as an empty string, never null.
                object parameterTextObject = m_ExternalVariable
                                .GetCustomAttributeSet(ExtVarCustomAttrSetId)
                                .GetAttribute(SinamicsTargetAttributes.s_ExtVarParameterText);
                if (parameterTextObject == null)
                {
                    return string.Empty;
                }
                return (string)parameterTextObject;
            }

            set
            {
                m_ExternalVariable
                    .GetCustomAttributeSet(ExtVarCustomAttrSetId)
                    .SetAttribute(SinamicsTargetAttributes.s_ExtVarParameterText, value);
            }
        }

        /// <summary>
        /// Contains the parameter text of the header referenced by this ExternalVariable - only relevant for indexed and bico "bits" parameters
        /// </summary>
        public string HeaderParameterText
        {
            get
            {
                // A missing attribute reads as an empty string, never null.
                object headerTextObject = m_ExternalVariable
                                .GetCustomAttributeSet(ExtVarCustomAttrSetId)
                                .GetAttribute(SinamicsTargetAttributes.s_ExtVarHeaderParameterText);
                if (headerTextObject == null)
                {
                    return string.Empty;
                }
                return (string)headerTextObject;
            }

            set
            {
                m_ExternalVariable
                    .GetCustomAttributeSet(ExtVarCustomAttrSetId)
                    .SetAttribute(SinamicsTargetAttributes.s_ExtVarHeaderParameterText, value);
            }
        }
        #endregion //IExternalVariable Properties

        internal ushort MyDriveObjectId
        {
            get
            {
                // Resolved through Chart on every read, so it follows the current parent
                // hierarchy.
                return Chart.DriveObject.DriveObjectId;
            }
        }

        internal UChart Chart
        {
            get
            {
                // The parent of the variable is the external-variable declaration it was created
                // under, and the chart is the parent of that (see CreateExternalVariable).
                return new UChart(m_ExternalVariable.GetParent().GetParent());
            }
        }

        internal string DisplayText
        {
            get
            {
                // Name, comment separator, then parameter text, for example "p1000" + separator +
                // "speed setpoint". An empty text leaves only the separator after the name.
                return
                    string.Format("{0}{1}{2}",
                        Name,
                        DccConstants.s_ParameterCommentSeparator,
                        ParameterText);
            }
        }
        internal string GetDisplayTextWithHeaderTextForDccParameter
        {
            get
            {
                // For a DCC bico parameter with a known header text, the header text replaces the
                // parameter's own text.
                if (ReferencedParameter.IsDccBicoParameter && !string.IsNullOrEmpty(HeaderParameterText))
                {
                    return Name + DccConstants.s_ParameterCommentSeparator + HeaderParameterText;
                }
                else
                {
                    return DisplayText;
                }
            }
        }
        #endregion //Properties

        #region C'tors
        /// <summary>
        /// Creates the wrapper for an external variable domain object.
        /// </summary>
        /// <param name="externalVariable">The external variable domain object</param>
        public UExternalVariable(IDomainObject externalVariable)
        {
            // Rejects any domain object of another type. A null argument fails on the
            // GetObjectType call before this check.
            if (externalVariable.GetObjectType().Id != DomainObjectIds.ExternalVariable.Type)
            {
                throw new ArgumentException("Object is not an ExternalVariable!");
            }
            m_ExternalVariable = externalVariable;
        }
        #endregion C'tors

        #region Methods

        public object GetPropertyValue(int id)
        {
            // Only the listed ids get a value; any other id, and Status on a non-textual variable,
            // returns null.
            switch (id)
            {
                case DomainObjectIds.Common.ObjectInfo.Status:
                {
                    // An error result is reported only for textual references, so unresolved
                    // variables show as faulty.
                    if (IsTextualReference)
                    {
                        return new SinamicsResult(SinamicsResultCode.Error_TextualReference);
                    }
                    break;
                }
                case DomainObjectIds.Common.ObjectInfo.ExternalObject:
                    // Bundles the name, the parameter text and a freshly built parameter reference
                    // for consumers of the external object.
                    return new Tuple<string, string, BicoParameterReference>(Name, ParameterText, this.ReferencedParameter);

                case DomainObjectIds.Common.ObjectInfo.DataType:
                    {
                        // The second flag is true only for a binnection (binary) connection type.
                        return new BicoTypeInfo(IsInput, ReferencedParameter.ConnectionType == BicoConnectionType.BINNECTION);
                    }
                case DomainObjectIds.Common.ObjectInfo.Name:
                    {
                        // Appends the parameter text when present. For example, "p1000" with text
                        // "n_set" gives "p1000, n_set", and with empty text just "p1000".
                        string displayedString = this.Name;
                        if (!string.IsNullOrEmpty(ParameterText))
                        {
                            displayedString += @", " + ParameterText;
                        }
                        return displayedString;
                    }

                case DomainObjectIds.Common.ObjectInfo.Comment:
                {
                    return this.HeaderParameterText;
                }
            }
            return null;
        }

        public event EventHandler<EventArgs> ObjectChangedEvent
        {
            // The handlers are passed to helper calls and no delegate is kept in this struct, so
            // subscribers receive no notifications from it.
            add
            {
                DummyFunctionForSQ.EmptyAddEvent(value);
            }
            remove
            {
                DummyFunctionForSQ.EmptyRemoveEvent(value);
            }
        }

        public int TypeId
        {
            get
            {
                return DomainObjectIds.ExternalVariable.Type;
            }
        }

        #region IConnectablePartner

        /// <summary>
        /// True if this connection partner has several connections. 
        /// As an external variable you can only check if you are the source (Assignment where your m_ExternalVariable is end)
        /// </summary>
        /// <returns>True if you can only be the source for more than one connection.</returns>
        public bool HasMultipleConnection
        {
            get
            {
                // Counts assignments in the direction this variable is used: sink assignments for
                // an input variable, source assignments otherwise. True only when there are at
                // least two.
                return GetConnectedAssignments(whereThisExtVarServesAsSource: !IsInput).Count() > 1;
            }
        }



        /// <summary>
        /// Central entry point for connecting a pin or chart interface to a parameter. It picks the
        /// chart, normalizes or builds the address, and looks up the parameter. It reuses an
        /// existing variable when GetExistingExternalVariable finds one and otherwise creates one.
        /// The result is null when creation fails.
        /// </summary>
        public static IDomainObject GetOrCreateExternalVariable(
                IWorkingContext workingContext,
                IConnectableObject connectableObject,
                BicoParameterReference referencedParameter,
                string externalAddress = null,
                string displayParameterText = null,
                bool overwrite = false)
        {
            UChart chart;
            // For a chart interface the variable belongs to the enclosing chart.
            // CreateExternalVariable makes the same choice, so lookup and creation use the same
            // chart.
            if (connectableObject is UChartInterface)
            {
                chart = connectableObject.UChart.ParentChart;
            }
            else
            {
                chart = connectableObject.UChart;
            }

            // After this call the address never carries the marker, so the lookups compare
            // marker-free names.
            externalAddress = TrimOrGenerateValidExternalAddress(externalAddress, workingContext, chart, referencedParameter);

            // Null when the target drive object or parameter (including its header) cannot be
            // found. The later steps then fall back to textual references.
            IDccParameter parameter = GetParameter(workingContext, connectableObject, referencedParameter);

            IDomainObject existingExternalVariable = GetExistingExternalVariable(workingContext, chart, connectableObject, externalAddress, parameter, referencedParameter.DriveObjectId, overwrite);
            if (existingExternalVariable != null)
            {
                return existingExternalVariable;
            }

            return CreateExternalVariable(workingContext, chart.DriveObject, externalAddress, displayParameterText, connectableObject, referencedParameter, parameter, overwrite);
        }

        public IDomainObject GetConnectedAssignment(IConnectableObject connectableObject)
        {
            // Finds the single assignment linking this variable to the given partner. An input
            // partner receives from this variable, so the source-side assignments are searched and
            // matched at their Target end. An output partner is matched at the Source end of the
            // sink-side assignments.
            IEnumerable<IDomainObject> connectedAssignments;
            ObjectAttributes endAttributeOfAssignmentLinkedToConnectionPartner;
            if (connectableObject.IsInput)
            {
                connectedAssignments = ConnectedSourceAssignments;
                endAttributeOfAssignmentLinkedToConnectionPartner = ObjectAttributes.Target;
            }
            else
            {
                connectedAssignments = ConnectedSinkAssignments;
                endAttributeOfAssignmentLinkedToConnectionPartner = ObjectAttributes.Source;
            }
            foreach (IDomainObject connectedAssignment in connectedAssignments)
            {
                // Reads the end of the assignment that points to the partner.
                IDomainObject partnerAssignment = connectedAssignment.GetLinkedObject((int)endAttributeOfAssignmentLinkedToConnectionPartner);
                if (connectableObject.DomainObject.Equals(partnerAssignment))
                {
                    // Returns the first match, and null when no assignment links the two.
                    return connectedAssignment;
                }
            }
            return null;
        }
        #endregion IConnectablePartner

        /// <summary>
        /// BuildExternalVarNameForParameter builds a V1.0-style text string which is intended to become the name of a textual external reference. The external reference will refer to the parameter specified in the 3rd parameter.
        /// </summary>
        internal static string BuildExternalVarNameForParameter(
                IWorkingContext workingContext,
                UChart uChart,
                BicoParameterReference parameterRef)
        {
            string externalAddress;
            if (parameterRef.IsFixed)
            {
                externalAddress = GetDisplayableFixedValue(parameterRef);
            }
            else
            {
                ushort driveObjectId = parameterRef.DriveObjectId;
                UDevice uDevice = new UDevice(uChart.DriveObject.Device);
                // Falls back to the chart's own drive object when the id is not found on the
                // device.
                UDriveObject driveObject = uDevice.GetDriveObjectById(driveObjectId, uChart.DriveObject) ??
                                           uChart.DriveObject;
                StringBuilder builder = new StringBuilder();
                // Only global connections get the drive object prefix, which is the part that
                // RenameReferencedDriveObject later matches and replaces.
                if (parameterRef.IsGlobalConnection)
                {
                    builder.Append(driveObject.Name);
                    builder.Append(DriveObjParamNameSeparator);
                }

                ParameterManager parameterManager = new ParameterManager(workingContext, driveObject.CoreObject);
                IDccParameterDescription desc = parameterManager.GetParameterDescription(parameterRef.ParameterIdentifier);

                // If the parameterRef is a Bico Parameter, we first try to find the parameter description... 
                if (desc == null)
                {
                    // The header fallback applies only when the identifier is not already a
                    // header. It keeps the parameter number, and the index when there is one.
                    if (!parameterRef.ParameterIdentifier.IsHeader)
                    {
                        // we check whether it's a parameter without index (w/o index) bico parameter
                        if (!parameterRef.ParameterIdentifier.HasIndex)
                        {
                            // It's a Parameter w/o Index
                            // we take the header -note: it is always the corresponding header
                            DccParameterIdentifier headerParameterIdentifier = new DccParameterIdentifier(
                                                                                        parameterRef.ParameterIdentifier.ParameterNumber,
                                                                                        DccParameterIdentifier.HeaderType.HDR);
                            desc = parameterManager.GetParameterDescription(headerParameterIdentifier);
                        }
                        else
                        {
                            // It's a Parameter WITH Index
                            // we take the header -note: it is always the corresponding header
                            DccParameterIdentifier headerParameterIdentifier = new DccParameterIdentifier(
                                                                                    parameterRef.ParameterIdentifier.ParameterNumber,
                                                                                    parameterRef.ParameterIdentifier.ParameterIndex,
                                                                                    DccParameterIdentifier.HeaderType.HDR);
                            desc = parameterManager.GetParameterDescription(headerParameterIdentifier);
                        }
                    }
                }
                if (desc == null)
                {
                    // No description is found even after the header fallback, so no name can be
                    // built.
                    throw new ObjectNullException("paramDesc", "ParamDesc is null");
                }
                builder.Append(FormatParameterNameByConnectionType(desc.Name, parameterRef.ConnectionType));
                externalAddress = builder.ToString();
            }
            return externalAddress;
        }

        /// <summary>
        /// Only parameter numbers 0 and 1 count as fixed values. A binnection gives "0" or "1", and
        /// a CI connection gives "0%" or "100%".
        /// </summary>
        internal static string GetDisplayableFixedValue(BicoParameterReference paramRef)
        {
            var connType = paramRef.ConnectionType;
            switch (connType)
            {
                case BicoConnectionType.BINNECTION:
                {
                    int paramNum = (int)paramRef.ParameterIdentifier.ParameterNumber;
                    switch (paramNum)
                    {
                        case 0:
                            return @"0";

                        case 1:
                            return @"1";

                        default:
                            // Any other number is not a fixed value for this connection type.
                            throw new InvalidOperationException("notfixed");
                    }
                }
                case BicoConnectionType.CICONNECTION:
                {
                    int paramNum = (int)paramRef.ParameterIdentifier.ParameterNumber;
                    switch (paramNum)
                    {
                        case 0:
                            return @"0%";

                        case 1:
                            return @"100%";

                        default:
                            throw new InvalidOperationException("notfixed");
                    }
                }
                default:
                    // Fixed values exist only for binnection and CI connections.
                    throw new ArgumentOutOfRangeException("paramRef");
            }
        }

        internal static bool IsTextualAddress(string externalAddress)
        {
            // A null address throws, because StartsWith is called on it.
            return externalAddress.StartsWith(TextualConnectionMarker);
        }

        internal static bool IsExternalVariable(IDomainObject domainObject)
        {
            return DomainObjectTools.IsTypeOf(domainObject, DomainObjectIds.ExternalVariable.Type);
        }

        /// <summary>
        /// Refreshes an input-side variable from the current drive configuration. The variable
        /// stays a resolved connection only when the parameter exists and is bico-compatible with
        /// the pin; in every other case it becomes textual. Output pins are rejected.
        /// </summary>
        internal void ResolveInputReference(IWorkingContext workingContext, UBlockPin pin, bool forceSync = false)
        {
            if (pin.IsOutput)
            {
                throw new InvalidOperationException("output pin not supported");
            }

            UDriveObject driveObject = this.Chart.DriveObject;
            if (this.ReferencedParameter.IsGlobalConnection)
            {
                // For global connections the parameter lives on another drive object, which may be
                // missing from the device.
                driveObject = this.GetDriveObject(this.ReferencedParameter.DriveObjectId);
            }

            if (driveObject == null)
            {
                // An unresolvable drive object turns the variable into a textual reference and
                // stops; the parameter text is left unchanged.
                this.IsTextualReference = true;
                return;
            }

            ParameterManager paramManager = new ParameterManager(workingContext, driveObject.CoreObject);
            IDccParameter parameter = paramManager.GetParameter(this.ReferencedParameter.ParameterIdentifier);
            if (parameter != null)
            {
                // Bico connection, we need to refresh the ParameterText of the external variable
                this.ParameterText = parameter.DccParameterDescription.ParameterDescription;
            }
            if (parameter != null && BicoHandler.CheckBicoCompatibility(pin, parameter.DccParameterDescription))
            {
                this.IsTextualReference = false;
            }
            else
            {
                this.IsTextualReference = true;
            }
        }

        /// <summary>
        /// Refreshes an output-side variable and reports whether the connection is valid. It
        /// returns false when the drive object or parameter is missing, or when the parameter value
        /// does not point at the pin. It returns true after rebuilding a connection on a fixed or
        /// default sink parameter, or when the parameter already holds the pin's address.
        /// </summary>
        internal bool ResolveOutputReference(IWorkingContext workingContext, UBlockPin pin, bool resolveDccInput = false)
        {
            if (pin.IsInput)
            {
                throw new InvalidOperationException("input pin not supported");
            }

            if (ReferencedParameter.IsFixed && pin.IsOutput)
            {
                throw new InvalidOperationException("notfixed");
            }

            UDriveObject driveObject = this.GetReferencedDriveObject();
            if (driveObject == null)
            {
                return false;
            }

            ParameterManager paramManager = new ParameterManager(workingContext, driveObject.CoreObject);
            IDccParameter parameter = paramManager.GetParameter(this.ReferencedParameter.ParameterIdentifier);
            if (parameter == null)
            {
                return false;
            }

            // Bico connection, we need to refresh the ParameterText of the external variable
            this.ParameterText = parameter.DccParameterDescription.ParameterDescription;

            // The sink parameter still has a fixed or default value and accepts the pin, so the
            // connection can be rebuilt from this variable.
            if (ParameterHandler.IsFixedOrDefault(parameter) && BicoHandler.CheckBicoCompatibility(pin, parameter.DccParameterDescription))
            {
                // if the external variable is referencing the exact ui connection (or the parameter number is the same but in an other drive object
                // we self correct the multiconnection (we use one pin for multiple connections)
                IDomainObject connectedAssignment = this.GetConnectedAssignment(pin);
                // A textual variable serving more than one assignment is split. The pin's
                // assignment is deleted, and the pin is assigned to a variable found or created
                // for the same parameter, name and text. The result depends on whether that
                // assignment succeeds.
                if (connectedAssignment != null && this.IsTextualReference && this.GetConnectedAssignments(whereThisExtVarServesAsSource: !IsInput).Count() > 1)
                {
                    // delete the secound connection and create a new ext var for this connection.
                    connectedAssignment.Delete();
                    IDomainObject newExtVar = GetOrCreateExternalVariable(
                                               workingContext,
                                               pin,
                                               this.ReferencedParameter,
                                               this.NameWithoutTextualConnectionMarker,
                                               this.ParameterText);
                    IEsResult result = (IEsResult)((IExpression)pin.DomainObject).Assign(newExtVar);
                    return result.IsOK;
                }

                // In up/download the connection needs to be rebuild before other refreshs use it
                if (this.IsTextualReference)
                {
                    this.IsTextualReference = false;
                }
                BicoHandler.GetHandler(workingContext, driveObject.Device).CreateBicoConnectionWithoutSync(pin, this.ReferencedParameter);
                return true;
            }

            // A global connection compares against the pin's address without a drive object id; a
            // local one uses the id of the drive object the parameter lives on.
            DccBicoAddress address = this.ReferencedParameter.IsGlobalConnection
                                      ? pin.GetBicoAddress(null)
                                      : pin.GetBicoAddress(driveObject.DriveObjectId);
            // The parameter already holds the pin's address, so the connection exists and only the
            // flags need correcting.
            if (parameter.Value.Equals(address.RawAddress))
            {
                this.IsTextualReference = false;
                // When resolveDccInput is set for a DCC bico parameter, the one external variable
                // on the pin that the parameter maps to is also marked resolved. The null check
                // skips the case where no wrapped object came back.
                if (ReferencedParameter.IsDccBicoParameter & resolveDccInput)
                {
                    UExternalVariable externalVariable;
                    this.GetBicoReferencedPin(workingContext, driveObject)
                            .ConnectedExternalVariables.TryGetOnlyElement(out externalVariable);
                    if (externalVariable.DomainObject != null)
                    {
                        externalVariable.IsTextualReference = false;
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the owning chart's drive object for local references, or looks up the referenced
        /// id for global ones, which may give null.
        /// </summary>
        private UDriveObject GetReferencedDriveObject()
        {
            if (ReferencedParameter.IsGlobalConnection)
            {
                return this.GetDriveObject(ReferencedParameter.DriveObjectId);
            }
            return this.Chart.DriveObject;
        }

        /// <summary>
        /// Called when a drive object has been renamed.
        /// </summary>
        /// <param name="driveObject">Renamed drive object</param>
        /// <returns>True if the name has changed, false otherwise.</returns>
        internal bool OnDriveObjectRenamed(UDriveObject driveObject)
        {
            // Only global references to the renamed drive object carry its name, so every other
            // variable stays unchanged.
            if (!this.ReferencedParameter.IsGlobalConnection ||
                this.ReferencedParameter.DriveObjectId != driveObject.DriveObjectId)
            {
                return false;
            }

            return this.RenameReferencedDriveObject(driveObject.Name);
        }

        internal HashSet<IConnectableObject> GetConnectionPartners()
        {
            // Uses the same direction rule as HasMultipleConnection. The set removes duplicates
            // when several assignments lead to the same partner.
            IEnumerable<IDomainObject> assignments = this.GetConnectedAssignments(whereThisExtVarServesAsSource: !IsInput);


            HashSet<IConnectableObject> partners = new HashSet<IConnectableObject>();

            foreach (IDomainObject assignment in assignments)
            {
                UConnection connection = new UConnection(assignment);
                // The expression at the far end of the assignment from this variable becomes the
                // partner object.
                IConnectableObject connectablePartner = ConnectableFactory.CreateConnectableObject(connection.GetExpressionByDirection(IsInput));
                partners.Add(connectablePartner);
            }

            return partners;
        }

        internal IEnumerable<UConnection> GetConnectionsToBicoSources()
        {
            // Sources are the assignments where this variable is the sink, whatever IsInput says.
            return
                this.GetConnectedAssignments(whereThisExtVarServesAsSource: false)
                    .Select(assignment => new UConnection(assignment));
        }

        internal IEnumerable<IDomainObject> GetConnectedAssignments(bool whereThisExtVarServesAsSource)
        {
            // Chooses between the two relations on the domain object. The caller flips the flag
            // according to IsInput where direction matters.
            int assignmentAttribId;
            if (whereThisExtVarServesAsSource)
            {
                assignmentAttribId = DomainObjectIds.ExternalVariable.Relations.IOAssignmentsAsSource;
            }
            else
            {
                assignmentAttribId = DomainObjectIds.ExternalVariable.Relations.IOAssignmentsAsSink;
            }
            return
                this.m_ExternalVariable.EnumerateLinkedObjects(assignmentAttribId);
        }


        /// <summary>
        /// For CI connections a name containing a dot loses every ".&lt;digits&gt;" part, so
        /// "r2090.3" becomes "r2090". Other connection types keep the name unchanged.
        /// </summary>
        private static string FormatParameterNameByConnectionType(string originalParameterName, BicoConnectionType connectionType)
        {
            switch (connectionType)
            {
                case BicoConnectionType.CICONNECTION:
                    if (originalParameterName.Contains(@"."))
                    {
                        return s_BitFromAddressRemover.Replace(originalParameterName, string.Empty);
                    }
                    break;
            }
            return originalParameterName;
        }

        /// <summary>
        /// Looks up the referenced parameter on the drive object named by the reference. When it is
        /// missing, the header is looked up instead, except for partners typed as output-pin Word
        /// or DWord or BOOL, which get null. Null also comes back when the drive object cannot be
        /// found.
        /// </summary>
        private static IDccParameter GetParameter(
                        IWorkingContext workingContext,
                        IConnectableObject connectablePartner,
                        BicoParameterReference bicoReference)
        {
            ICoreObject driveObject = GetDriveObjectOfPartnerReference(bicoReference, connectablePartner);
            if (driveObject == null) // Unsynchronized source/target drive object
            {
                return null;
            }
            ParameterManager parameterManager = new ParameterManager(workingContext, driveObject);
            DccParameterIdentifier paramIdentifier = bicoReference.ParameterIdentifier;
            IDccParameter parameter = parameterManager.GetParameter(paramIdentifier);

            // If the parameter can't be found, the Bico header is used instead
            if (parameter == null)
            {
                if (connectablePartner.VariableDataType != DccDataType.Sinamics_2_0_OUTPUTPIN_Word &&
                    connectablePartner.VariableDataType != DccDataType.BOOL &&
                    connectablePartner.VariableDataType != DccDataType.Sinamics_2_0_OUTPUTPIN_DWord)
                {
                    // We must use the Bico header
                    if (bicoReference.ParameterIdentifier.HasIndex)
                    {
                        // The header keeps the index, so it matches the indexed entry.
                        paramIdentifier = new DccParameterIdentifier(
                            bicoReference.ParameterIdentifier.ParameterNumber,
                            bicoReference.ParameterIdentifier.ParameterIndex, 
                            DccParameterIdentifier.HeaderType.HDR);
                    }
                    else
                    {
                        paramIdentifier = new DccParameterIdentifier(
                            bicoReference.ParameterIdentifier.ParameterNumber, 
                            DccParameterIdentifier.HeaderType.HDR);
                    }
                    parameter = parameterManager.GetParameter(paramIdentifier);
                }
            }
            return parameter;
        }

         /// <summary>
         /// Picks the header form by whether the reference has a bit number: HDR with a bit number,
         /// B without. Only the parameter number is carried over. It returns null when the drive
         /// object is not found.
         /// </summary>
         private static IDccParameterDescription GetHeaderParameterDescription(
                                                  IWorkingContext workingContext,
                                                  UBlockPin pin,
                                                  BicoParameterReference bicoReference)
         {
             ICoreObject driveObject = GetDriveObjectOfPartnerReference(bicoReference, pin);
             if (driveObject == null)
             {
                 return null;
             }

             ParameterManager parameterManager = new ParameterManager(workingContext, driveObject);
             var paramRef = bicoReference.ParameterIdentifier;
             DccParameterIdentifier headerParamIdentifier = paramRef.HasBitNumber ? 
                                                                new DccParameterIdentifier(paramRef.ParameterNumber, DccParameterIdentifier.HeaderType.HDR) :
                                                                new DccParameterIdentifier(paramRef.ParameterNumber, DccParameterIdentifier.HeaderType.B);
             return parameterManager.GetParameterDescription(headerParamIdentifier);
         }

        private static ICoreObject GetDriveObjectOfPartnerReference(
            BicoParameterReference partnerRef,
            IConnectableObject connectablePartner)
        {
            // The device comes from the partner's chart, and the partner's chart drive object is
            // passed with the id lookup.
            UDevice device = new UDevice(connectablePartner.UChart.DriveObject.Device);
            UDriveObject partnerDriveObject =
                device.GetDriveObjectById(partnerRef.DriveObjectId, connectablePartner.UChart.DriveObject);
            return partnerDriveObject == null ? null : partnerDriveObject.CoreObject;
        }

        private UDriveObject GetDriveObject(
                                ushort driveObjectId)
        {
            // Looks up the id on the device of this variable's chart, with null as the second
            // argument, so a missing id gives null to the callers.
            UDevice device = new UDevice(Chart.DriveObject.Device);
            return device.GetDriveObjectById(driveObjectId, null);
        }

        private bool RenameReferencedDriveObject(string driveObjectName)
        {
            // Fails, and leaves the name unchanged, when the name lacks the "<drive object>:
            // r/p<digits>" shape that only global names have.
            Match oldDriveObjectName = s_DriveObjectNameExchanger.Match(this.Name);

            if (oldDriveObjectName.Success)
            {
                // The rename runs while holding a HookSemaphore token of category
                // EschewCompletely, which the using block releases afterwards.
                using (HookSemaphore.Instance.AcquireToken(HookSemaphoreCategory.EschewCompletely))
                {
                    // string.Replace swaps every occurrence of the old drive object name in the
                    // full name, not just the prefix. A leading marker is kept.
                    this.Name = this.Name.Replace(oldDriveObjectName.Groups[1].Value, driveObjectName);
                }
                return true;
            }
            return false;
        }

        internal void RenumberReferencedParameter(ushort newParameterNumber)
        {
            // The new number is stored first, because the name built below reads the parameter
            // back through ReferencedParameter.
            m_ExternalVariable.GetCustomAttributeSet(ExtVarCustomAttrSetId).SetAttribute(SinamicsTargetAttributes.s_ExtVarParameterNumber, newParameterNumber);

            // When parameter number changes, the name of the externalVariable changed too.
            this.Name =
                BuildExternalVarNameForParameter(
                    Utilities.GetWorkingContext(this.Chart.Program),
                    this.Chart,
                    this.ReferencedParameter);
        }

        private static IDomainObject GetExistingExternalVariable(
            IWorkingContext workingContext,
            UChart chart,
            IConnectableObject connectablePartner,
            string externalAddress,
            IDccParameter parameter,
            ushort driveObjectId,
            bool overwrite)
        {
            // Without a parameter, only an existing textual variable with this address can be
            // reused.
            if (parameter == null)
            {
                return chart.FindTextualExternalVariable(externalAddress);
            }

            // May be null. A non-textual variable is returned only when the partner is allowed to
            // connect to the parameter; otherwise the lookup falls back to textual variables.
            IDomainObject foundExternalVariable = chart.FindExternalVariable(externalAddress);

            UDevice device = chart.DriveObject.UDevice;

            UDriveObject partnerDriveObject = device.GetDriveObjectById(driveObjectId, chart.DriveObject);

            if (partnerDriveObject != null &&
                IsConnectableSinkOrSourceParameter(
                    workingContext,
                    connectablePartner,
                    partnerDriveObject,
                    parameter,
                    overwrite))
            {
                return foundExternalVariable;
            }

            return chart.FindTextualExternalVariable(externalAddress);
        }

        private static string TrimOrGenerateValidExternalAddress(
                                string externalAddress,
                                IWorkingContext workingContext,
                                UChart uChart,
                                BicoParameterReference parameterRef)
        {
            // An empty or null address is replaced by the generated name. A given address loses
            // one leading marker, and no whitespace is trimmed.
            if (string.IsNullOrEmpty(externalAddress))
            {
                externalAddress = BuildExternalVarNameForParameter(workingContext, uChart, parameterRef);
            }
            else
            {
                if (externalAddress.StartsWith(TextualConnectionMarker))
                {
                    // Remove the mark for textual references
                    externalAddress = externalAddress.Substring(
                        TextualConnectionMarker.Length);
                }
            }
            return externalAddress;
        }

        /// <summary>
        /// Decides whether a resolved connection is allowed or a textual reference is needed. An
        /// input partner is always accepted. For an output partner, the sink parameter must be
        /// unconnected (allowed only with overwrite and a compatible pin), fixed, already pointing
        /// at the same source, or pointing at this pin's published source. A different source is
        /// accepted only with overwrite and a compatible pin.
        /// </summary>
        private static bool IsConnectableSinkOrSourceParameter(
            IWorkingContext workingContext,
            IConnectableObject connectableObject,
            UDriveObject parameterDriveObject,
            IDccParameter parameter,
            bool overwrite)
        {
            if (parameter == null || parameterDriveObject == null)
            {
                return false;
            }

            var bicoServerAdapter =
                parameterDriveObject.CoreObject.GetDriveObjectService<IDccBicoServerAdapter>(workingContext);

            if (connectableObject.IsInput)
            {
                // An input partner reads from the parameter, so no sink connection is checked.
                return true; // A source, then it will be ok to create an external var
            }

            DccBicoConnectionInfo paramBicoConInfo;

            // Reads the sink's current connection and the parameter's own connection info through
            // the out argument; both must be present.
            DccBicoConnectionInfo sinkConInfo =
                bicoServerAdapter.GetBicoConnectionOnSinkParam(
                    parameterDriveObject, parameter.DccParameterIdentifier, out paramBicoConInfo);

            if (sinkConInfo == null || paramBicoConInfo == null)
            {
                return false;
            }

            UBlockPin partnerPin = connectableObject as UBlockPin;

            // The sink has no valid source, so it may be claimed only by a block pin, with
            // overwrite set, when the pin is compatible.
            if (!sinkConInfo.SourceReference.IsValid)
            {
                // not connected connectors are allowed to overwrite 
                return partnerPin != null &&
                        overwrite &&
                        BicoHandler.CheckBicoCompatibility(partnerPin, parameter.DccParameterDescription);
            }

            // A fixed source, or a source equal to the parameter's own recorded one, is accepted
            // as is.
            if (sinkConInfo.SourceReference.IsFixed || paramBicoConInfo.SourceReference.Equals(sinkConInfo.SourceReference))
            {
                return true;
            }

            if (partnerPin != null)
            {
                DccBicoSourceReference sourceRef =
                    bicoServerAdapter.CreateSourceRefForOutputPublishedPin(partnerPin);
                // A pin with no published source reference cannot match the sink.
                if (sourceRef == null)
                {
                    return false;
                }
                if (sinkConInfo.SourceReference.Equals(sourceRef))
                {
                    return true;
                }
                else if (overwrite)
                {
                    return BicoHandler.CheckBicoCompatibility(partnerPin, parameter.DccParameterDescription);
                }
            }

            return false;
        }

        private static IDomainObject CreateExternalVariable(
                        IWorkingContext workingContext,
                        UDriveObject uDriveObject,
                        string externalAddress,
                        string displayParameterText,
                        IConnectableObject connectableObject,
                        BicoParameterReference referencedParameter,
                        IDccParameter paramValue,
                        bool overwrite)
        {
            // The same connectability test as in GetExistingExternalVariable decides the marker,
            // so a new variable is textual exactly when reuse of a resolved one would have been
            // refused.
            UDriveObject partnerDriveObject =
                uDriveObject.UDevice.GetDriveObjectById(referencedParameter.DriveObjectId, uDriveObject);
            if (!IsConnectableSinkOrSourceParameter(
                        workingContext,
                        connectableObject,
                        partnerDriveObject,
                        paramValue,
                        overwrite))
            {
                // make sure we create a textual reference only for invalid sink or source
                externalAddress = TextualConnectionMarker + externalAddress;
            }
            ObjectParams objectParams = new ObjectParams(DomainObjectIds.ExternalVariable.Type)
            {
                [(int)ObjectAttributes.Name] = externalAddress
            };
            UChart targetChart = connectableObject is UChartInterface
                                    ? connectableObject.UChart.ParentChart
                                    : connectableObject.UChart;
            ICreationResult creationResult = targetChart.ExternalVarDeclaration.CreateChild(objectParams);
            // Creation failures return null to GetOrCreateExternalVariable and its callers.
            if (!creationResult.IsOK)
            {
                return null;
            }

            IDomainObject domainObject = creationResult.Object;
            // Every created variable gets the integer IEC data type; the parameter's actual type
            // is kept separately in AcxDataType.
            domainObject.SetAttribute((int)ObjectAttributes.DataType, IecDataType.IntType);
            UExternalVariable externalVariable = new UExternalVariable(domainObject);
            externalVariable.ReferencedParameter = referencedParameter;
            // The variable's direction is the opposite of its partner's: an output pin feeds an
            // input variable.
            externalVariable.IsInput = !connectableObject.IsInput;

            // The parameter texts and type flags are copied only when the parameter was found;
            // otherwise the defaults of the missing attributes apply.
            if (paramValue != null)
            {
                IDccParameterDescription description = paramValue.DccParameterDescription;
                externalVariable.ParameterText = description.ParameterDescription;
                externalVariable.AcxDataType = description.AcxType;
                externalVariable.ConnectableIntAsFloat = description.CONNECTABLE_INT_AS_FLOAT;
                externalVariable.Traceable = description.TRACEABLE;

                if (connectableObject is UBlockPin)
                {
                    // Header text is stored only for block pins whose reference has an index or a
                    // bit number.
                    if (referencedParameter.ParameterIdentifier.HasIndex || referencedParameter.ParameterIdentifier.HasBitNumber)
                    {
                        IDccParameterDescription headerParameterDescription =
                            GetHeaderParameterDescription(
                                workingContext, (UBlockPin)connectableObject, referencedParameter);
                        if (headerParameterDescription != null)
                        {
                            externalVariable.HeaderParameterText = headerParameterDescription.ParameterDescription;
                        }
                    }
                }
            }
            else
            {
                // The name already carries the marker from the test above, so this has no effect
                // on the name. A given display text replaces the empty parameter text.
                externalVariable.IsTextualReference = true;
                if (displayParameterText != null && !externalVariable.ParameterText.Equals(displayParameterText))
                {
                    externalVariable.ParameterText = displayParameterText;
                }
            }

            return externalVariable.DomainObject;
        }

        internal UBlockPin GetBicoReferencedPin()
        {
            // Only DCC bico parameters map to a pin, so every other reference returns null.
            if (!this.ReferencedParameter.IsDccBicoParameter)
            {
                return null;
            }
            UDriveObject driveObject = this.GetReferencedDriveObject();
            if (driveObject == null)
            {
                return null;
            }
            // The working context is taken from the wrapped domain object.
            IWorkingContext wctx = Utilities.GetWorkingContext(m_ExternalVariable);
            return this.GetBicoReferencedPin(wctx, driveObject);
        }

        internal UBlockPin GetBicoReferencedPin(IWorkingContext workingContext, UDriveObject driveObject)
        {
            // Finds the pin by parameter number alone; index and bit number are ignored. It
            // returns null when no pin matches.
            IDomainObject referencedPinAsDomainObject = ParameterHandler.GetInstance(workingContext, driveObject.CoreObject, false)
                    .GetPinByParameterNumber(this.ReferencedParameter.ParameterIdentifier.ParameterNumber, true);
            if (referencedPinAsDomainObject == null)
            {
                return null;
            }

            return new UBlockPin(referencedPinAsDomainObject);
        }

        #endregion //Methods

        #region Equality Members
        /// <summary>
        /// Mandatory override for <see cref="UExternalVariable"/>
        /// </summary>
        /// <param name="obj">The given object</param>
        /// <returns>true if both compared objects are equal</returns>
        public override bool Equals(object obj)
        {
            // A boxed UExternalVariable is unboxed and compared; anything else, or null, is
            // unequal.
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            if (!(obj is UExternalVariable))
            {
                return false;
            }

            return this.Equals((UExternalVariable)obj);
        }

        /// <summary>
        /// Mandatory override for <see cref="UExternalVariable"/>
        /// </summary>
        /// <param name="other">The other instance</param>
        /// <returns>true if both compared values are equal</returns>
        public bool Equals(UExternalVariable other)
        {
            // Two wrappers are equal only when they wrap the very same domain object instance, no
            // matter what its attributes hold.
            return ReferenceEquals(this.m_ExternalVariable, other.m_ExternalVariable);
        }

        /// <summary>
        /// Mandatory override for <see cref="UExternalVariable"/>
        /// </summary>
        /// <returns>the hash code of the wrapped domain object</returns>
        public override int GetHashCode()
        {
            // The hash comes from the wrapped object through the default comparer, so wrappers of
            // the same instance hash alike.
            return -1230146040 + EqualityComparer<IDomainObject>.Default.GetHashCode(this.m_ExternalVariable);
        }

        /// <summary>
        /// Mandatory override for <see cref="UExternalVariable"/>
        /// </summary>
        /// <param name="externalVariable1">The first value</param>
        /// <param name="externalVariable2">The second value</param>
        /// <returns>if the first value equals the second value</returns>
        public static bool operator ==(UExternalVariable externalVariable1, UExternalVariable externalVariable2)
        {
            // The default comparer uses the IEquatable Equals above, so this also compares wrapped
            // instances.
            return EqualityComparer<UExternalVariable>.Default.Equals(externalVariable1, externalVariable2);
        }

        /// <summary>
        /// Mandatory override for <see cref="UExternalVariable"/>
        /// </summary>
        /// <param name="externalVariable1">The first value</param>
        /// <param name="externalVariable2">The second value</param>
        /// <returns>if the first value NOT equals the second value</returns>
        public static bool operator !=(UExternalVariable externalVariable1, UExternalVariable externalVariable2)
        {
            return !(externalVariable1 == externalVariable2);
        }

        #endregion

        /// <summary>
        /// Checks if this instance refers to the given parameter of the given drive object
        /// </summary>
        /// <param name="absoluteDriveObjId">The absolute drive object id</param>
        /// <param name="parameterIdentifier">The parameter identifier</param>
        /// <returns>true if this instance refers to the given parameter</returns>
        internal bool IsReferringTo(ushort absoluteDriveObjId, DccParameterIdentifier parameterIdentifier)
        {
            // Both the absolute drive object id and the full parameter identifier must match; the
            // identifier comparison uses its == operator.
            if (absoluteDriveObjId == this.ReferencedParameter.DriveObjectId)
            {
                return (this.ReferencedParameter.ParameterIdentifier == parameterIdentifier);
            }
            return false;
        }
    }
}
