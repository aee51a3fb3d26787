namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Styleguide
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Siemens.Welrator.Testsuite.Common.Services;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
    using Siemens.Welrator.Testsuite.Common.SplInjection.Resources;

    /// <summary>
    /// Easy Config for Additional Property.
    /// </summary>
    internal class AdditionalPropertyValueConfig : IConfigObject
    {
        #region Fields
        /// <summary>
        /// Singleton instance.
        /// </summary>
        private static AdditionalPropertyValueConfig m_AdditionalPropertyValueConfig;

        /// <summary>
        /// Prevents a default instance of the <see cref=" AdditionalPropertyValueConfig"/> class from being created.
        /// </summary>
        private AdditionalPropertyValueConfig()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets singleton instance of AdditionalPropertyValueConfig.
        /// </summary>
        public static AdditionalPropertyValueConfig Instance
        {
            get
            {
                // The instance is created on first access and reused afterwards. The private
                // constructor makes this the only way to obtain one.
                return m_AdditionalPropertyValueConfig ??
                    (m_AdditionalPropertyValueConfig = new AdditionalPropertyValueConfig());
            }
        }

        /// <summary>
        /// Gets the resource type.
        /// </summary>
        public Type ResourceType { get { return typeof(SplResources); } }

        /// <summary>
        /// Gets list of items.
        /// </summary>
        public List<string> ConfigItems
        {
            get
            {
                // The 52 entries are literal strings, not enum names, so renaming a data type
                // elsewhere does not update them. The list is rebuilt on every call, and each item
                // must be matched exactly as spelled, including its mixed casing.
                return new List<string> { "ArrayOfBlockInstances", "BlockInstance", "Array", "Struct", "Bool", "Byte", "Word",
                    "DWord", "LWord", "SInt", "USInt", "Int", "UInt", "DInt", "UDInt", "LInt", "ULInt", "Real", "LReal", "Time",
                    "LTime", "S5Time", "Date", "Time_Of_Day", "LTime_Of_Day", "Date_And_Time", "DTL", "LDT", "Char" , "WChar" ,
                    "String" , "WString" , "PLC_data_types" , "REF_TO" , "VARIANT" , "POINTER" , "ANY" , "DB_ANY" , "BLOCK_FC" , "BLOCK_FB",
                    "BLOCK_DB" , "IEC_COUNTER" , "IEC_DCOUNTER" , "IEC_LCOUNTER" , "IEC_LTIMER" , "IEC_SCOUNTER" , "IEC_TIMER" , "IEC_UCOUNTER" ,
                    "IEC_UDCOUNTER" , "IEC_ULCOUNTER" , "IEC_USCOUNTER", "LibraryType"};
            }
        }

        /// <summary>
        /// Gets the localized attribute of the config variable.
        /// </summary>
        public string LocalizedName
        {
            get
            {
                // This is a fixed key and is not looked up in SplResources here.
                return "Value";
            }
        }

        /// <summary>
        /// Gets the config item which is selected by default.
        /// </summary>
        public string DefaultItem
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the display name of the config variable.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets variables with dependency.
        /// </summary>
        public IDictionary<string, IConfigObject> AssociatedConfigObjects
        {
            get
            {
                // This always throws NotSupportedException, so callers must not query dependencies
                // on this config.
                throw new NotSupportedException();
            }
        }
        #endregion
    }
}
