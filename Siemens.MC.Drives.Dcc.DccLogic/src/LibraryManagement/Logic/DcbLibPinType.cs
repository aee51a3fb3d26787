namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    using System.Collections.Generic;
    using Siemens.Automation.Basics;
    using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
    using Siemens.MC.Drives.Dcc.Common;
    using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
    using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
    using DataTypeHelper = Siemens.MC.Drives.Dcc.Common.DataType.DataTypeHelper;

    //---DCC.INTERFACE.DOCUMENTED---

    /// <summary>
    /// Encapsulates the metainformation for adding driveblocks as BlockIcons to the application.
    /// </summary>
    internal class DcbLibPinType
    {
        /// <summary>
        /// Attribute id of the pin name.
        /// </summary>
        private const int AttributeIdName = 1;

        /// <summary>
        /// Attribute id of the pin comment.
        /// </summary>
        private const int AttributeIdComment = 2;

        /// <summary>
        /// Attribute id of the IEC data type.
        /// </summary>
        private const int AttributeIdDataType = 9;

        /// <summary>
        /// Attribute id of the section type.
        /// </summary>
        private const int AttributeIdSectionType = 11;

        /// <summary>
        /// Attribute id of the initial value.
        /// </summary>
        private const int AttributeIdInitialValue = 12;

        /// <summary>
        /// Attribute id of the invisibility flag.
        /// </summary>
        private const int AttributeIdInvisible = 14;

        /// <summary>
        /// Attribute id of the value range.
        /// </summary>
        private const int AttributeIdValueRange = 21;

        /// <summary>
        /// Gets IOVariableParams
        /// </summary>
        //---DCC.INTERFACE.DOCUMENTED---
        public IOVariableParams IOVariableParams => m_IOVariableParams;

        //---DCC.INTERFACE.DOCUMENTED---
        public MultiLanguageString Comment => m_Comment;

        //---DCC.INTERFACE.DOCUMENTED---
        public string Name => this.m_IOVariableParams.Attributes[AttributeIdName].ToString();

        /// <summary>
        /// Parses a pin of a given block type and transforms it into a IOVariableParam pin.
        /// </summary>
        /// <param name="pin">The dcb type pin.</param>
        /// <param name="currentlyProcessingGenericBundle">Indicator whether a generic bundle is currently processed.</param>
        /// <returns>The pin within the cfc logic representation.</returns>
        internal static DcbLibPinType ParseIOVariableIfNecessary(DcbPin pin, ref bool currentlyProcessingGenericBundle)
        {
            var typedPinRepresentation = new IOVariableParams();

            // Define attributes of our pin
            IDictionary<int, object> attributes = new Dictionary<int, object>();

            var pinName = pin.Name;
            // Inside an open generic bundle, pins carrying a GenericCfcName produce no chart pin.
            // Null is returned, the flag stays set, and callers must skip null.
            if (currentlyProcessingGenericBundle && pin.GenericCfcName != null)
            {
                return null;
            }

            // Reached only when no bundle is open or the pin has no GenericCfcName. A non-generic
            // pin closes the bundle; a generic one opens or continues it.
            currentlyProcessingGenericBundle = pin.IsGeneric;
            if (currentlyProcessingGenericBundle)
            {
                // A generic pin is shown under its GenericCfcName instead of its own name.
                pinName = pin.GenericCfcName;
            }

            // Mandatory parameters for every variable
            attributes.Add(AttributeIdName, pinName); // must always be a string that represents function variable

            // Optional comment
            MultiLanguageString comment = null;
            if (pin.Comment != null)
            {
                comment = pin.Comment;
                // The attribute holds the text form, while the MultiLanguageString itself is kept
                // for the Comment property.
                attributes.Add(AttributeIdComment, comment.ToString());
            }

            // Optional:data type
            var iecDataType = DataTypeHelper.ConvertToIec(pin.DccDataType);
            // Throws after the bundle flag has already been updated by this pin.
            if (iecDataType == IecDataType.UNDEFINED)
            {
                //// The type is undefined - No more processing is possible!
                throw new System.ArgumentOutOfRangeException("pin");
            }

            attributes.Add(AttributeIdDataType, iecDataType);

            //// Optional: define section type.
            var sectionType = ParseSectionType(pin.Input);
            attributes.Add(AttributeIdSectionType, sectionType);

            // Optional: Provide a default value
            var defaultValue = string.Empty;
            IDictionary<string, object> targetParams = new Dictionary<string, object>();

            // TIME and StructAlarmId pins hand default, minimum and maximum to their handlers.
            // Only the other types get the plain range attribute below.
            if (iecDataType == IecDataType.TIME)
            {
                SDTimeHandler.ParseSDTime(pin.DefaultValue, pin.MinimumValue, pin.MaximumValue, ref defaultValue, ref attributes);
            }
            else if (iecDataType == IecDataType.StructAlarmId)
            {
                StructAlarmIdHandler.ParseStructAlarmId(pin.DefaultValue, pin.MinimumValue, pin.MaximumValue, ref defaultValue, ref targetParams);
            }
            else
            {
                defaultValue = pin.DefaultValue;

                // The range is a two-element array, minimum first, with the values exactly as
                // given on the pin.
                attributes.Add(AttributeIdValueRange, new[] { pin.MinimumValue, pin.MaximumValue });
            }

            // set optional IO Type
            if (pin.IsInvisible)
            {
                // Added only when true; a missing attribute means the pin is visible.
                attributes.Add(AttributeIdInvisible, pin.IsInvisible);
            }

            // For TIME and StructAlarmId this is whatever the handler set, starting from an empty
            // string.
            attributes.Add(AttributeIdInitialValue, defaultValue);
            targetParams.Add("DccPinDefaultValue", defaultValue);

            // store the DCC data type on the target side, so the value can be internally dereferenced as needed
            targetParams.Add("DccPinDataType", DataTypeHelper.ConvertToString(pin.DccDataType));
            typedPinRepresentation.Attributes = attributes;
            typedPinRepresentation.TargetAttributes = targetParams;

            return new DcbLibPinType(typedPinRepresentation, comment);
        }

        /// <summary>
        /// Parses the input flag to the SectionType.
        /// </summary>
        /// <param name="value">Incoming flag.</param>
        /// <returns>The section type.</returns>
        private static SectionType ParseSectionType(bool value)
        {
            // Every pin that is not an input is treated as an output.
            return value ? SectionType.spInput : SectionType.spOutput;
        }

        #region Implementation

        /// <summary>
        /// Parameter that are needed to represent single pin.
        /// </summary>
        private readonly IOVariableParams m_IOVariableParams;

        /// <summary>
        /// Comment that belongs to the pin.
        /// </summary>
        private readonly MultiLanguageString m_Comment;

        /// <summary>
        /// Initializes a new instance of the <see cref="DcbLibPinType"/> class.
        /// </summary>
        /// <param name="ioVariableParams">IOVariableParams that contains all meta information to render a pin.</param>
        /// <param name="comment">Comment that belongs to the pin.</param>
        private DcbLibPinType(IOVariableParams ioVariableParams, MultiLanguageString comment)
        {
            this.m_IOVariableParams = ioVariableParams;
            this.m_Comment = comment;
        }

        #endregion

    }
}
