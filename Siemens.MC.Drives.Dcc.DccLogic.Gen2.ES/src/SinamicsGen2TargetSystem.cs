/*
 * Adapts the Sinamics target to Gen2 devices. Objects with type Id 27 get a
 * Gen2PinPropertyContainer, and bico pin values are translated between display text and the stored
 * IEC string. A display value maps only to the minimum or maximum of the pin type. The reverse
 * direction reports the minimum as "0" or "0%" and every other value as "1" or "100%". That
 * comparison uses a CfcComparerLite built from the working context's CFC data type tools.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.It.Data;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.ESAdapter;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.DccLogic.Gen2.ESAdapter.PropertyAdapter;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.MC.Drives.Dcc.DccLogic.Gen2.ESAdapter
{
    internal class SinamicsGen2TargetSystem : SinamicsTarget
    {
        #region Constructors
        /// <summary>
        /// When no BL factory is given, one is built from the working context in the same way the
        /// boundary factory builds its own.
        /// </summary>
        public SinamicsGen2TargetSystem(ITargetMeta targetMeta, IWorkingContext workingContext, ICoreObject targetObject)
            : this (targetMeta, workingContext, targetObject, MakeDccObjectBLFactoryGen2(workingContext))
        {
        }

        public SinamicsGen2TargetSystem(ITargetMeta targetMeta, IWorkingContext workingContext, ICoreObject targetObject, IDccObjectBLFactory objectBLFactory)
          : base(targetMeta, workingContext, targetObject, objectBLFactory)
        {
            // This comparer is created separately from the one inside the BL factory. It is used
            // by ConvertBicoValueToDisplayValue to detect the minimum value.
            var cfcTools = Utilities.LoadCfcDataTypeTools(workingContext);
            this.m_PinValueComparer = new CfcComparerLite(cfcTools);
        }
        #endregion

        #region  Public overrides
        ///<inheritdoc/>
        public override IPropertyContainer GetPropertyContainer(IDomainObject obj)
        {
            // Only objects with type Id 27 get the Gen2 pin container. All other objects fall back
            // to the base container.
            if (obj.GetObjectType().Id == 27)
            {
                return new Gen2PinPropertyContainer(obj);
            }
            return base.GetPropertyContainer(obj);
        }

        #endregion
        #region Protected overrides

        /// <inheritdoc/>
        protected override SinamicsResult ConvertDisplayValueToBicoValue(string displayValue, out string iecValue, IPin pin)
        {
            // The texts that are accepted depend on the pin's possible bico connection type.
            switch (pin.PeelAs<UBlockPin>().PossibleBicoConnectionType.Value)
            {

                // For SIMPLE, only the exact texts "0" and "1" are accepted, and they map to the
                // pin type's minimum and maximum in CFC string storage format. Any other text, for
                // example "2" or " 1" with a leading space, sets iecValue to null and yields
                // InvalidBicoSimpleValue.
                case BicoConnectionType.SIMPLE:
                    {
                        if (displayValue.Equals("0"))
                        {
                            iecValue = DataTypeHelper.GetCFCStringStorageFormat(pin.PinType.MinValue);
                            return new SinamicsResult(SinamicsResultCode.Success);
                        }
                        if (displayValue.Equals("1"))
                        {
                            iecValue = DataTypeHelper.GetCFCStringStorageFormat(pin.PinType.MaxValue);
                            return new SinamicsResult(SinamicsResultCode.Success);
                        }
                        iecValue = null;
                        return new SinamicsResult(SinamicsResultCode.InvalidBicoSimpleValue);
                    }
                // For PERCENT, "0" and "0%" map to the minimum, and "100" and "100%" map to the
                // maximum. Intermediate percentages such as "50%" are rejected with
                // InvalidBicoValue.
                case BicoConnectionType.PERCENT:
                    {
                        if (displayValue.Equals("0") || displayValue.Equals("0%"))
                        {
                            iecValue = DataTypeHelper.GetCFCStringStorageFormat(pin.PinType.MinValue);
                            return new SinamicsResult(SinamicsResultCode.Success);
                        }
                        if (displayValue.Equals("100") || displayValue.Equals("100%"))
                        {
                            iecValue = DataTypeHelper.GetCFCStringStorageFormat(pin.PinType.MaxValue);
                            return new SinamicsResult(SinamicsResultCode.Success);
                        }
                        iecValue = null;
                        return new SinamicsResult(SinamicsResultCode.InvalidBicoValue);
                    }
                // Any other connection type has no text mapping, so it always fails and sets
                // iecValue to null.
                default:
                    iecValue = null;
                    return new SinamicsResult(SinamicsResultCode.InvalidBicoValue);
            }
        }

        /// <inheritdoc/>
        protected override SinamicsResult ConvertBicoValueToDisplayValue(string iecValue, out string displayValue, IPin pin)
        {
            //Defaults is Percent
            DccDataType storageDataType = pin.DataType;
            // The text is derived from pin.Value. Both that value and the type's minimum are
            // converted with the pin's DataType, so the comparer receives values of the same type.
            IComparable iecValueComparable = DataTypeHelper.GetComparableValue(storageDataType, pin.Value);
            var ubPin = pin.PeelAs<UBlockPin>();
            IComparable minValueComparable = DataTypeHelper.GetComparableValue(storageDataType, ubPin.PinType.MinValue);
            // Only an exact match with the minimum counts as off. For example, with a minimum of
            // 0, a value of 0 shows "0" or "0%". Any other value, including one below the minimum,
            // shows "1" or "100%".
            if (m_PinValueComparer.Compare(minValueComparable, iecValueComparable) == 0)
            {   //Value equal to minValue
                // Every connection type other than SIMPLE is shown in percent form.
                if (ubPin.PossibleBicoConnectionType.Value == BicoConnectionType.SIMPLE)
                    displayValue = "0";
                else //Must be Percent
                    displayValue = "0%";
            }
            else
            {  //Value equal to default value and any other values
                if (ubPin.PossibleBicoConnectionType.Value == BicoConnectionType.SIMPLE)
                    displayValue = "1";
                else //Must be Percent
                    displayValue = "100%";
            }
            // Success is returned in every case, because every value maps to one of the two texts.
            return new SinamicsResult(SinamicsResultCode.Success);
        }

        #endregion

        #region private methods 

        /// <summary>
        /// This method is static so the chained constructor can call it before the instance exists.
        /// </summary>
        private static DccObjectBLFactoryGen2 MakeDccObjectBLFactoryGen2(IWorkingContext workingContext)
        {
            var cfcTools = Utilities.LoadCfcDataTypeTools(workingContext);
            var valueComparer = new CfcComparerLite(cfcTools);
            return new DccObjectBLFactoryGen2(valueComparer);
        }
        #endregion
        /// <summary>
        /// This field is assigned only in the four-argument constructor, which every construction
        /// path reaches.
        /// </summary>
        private readonly IComparer<System.IComparable> m_PinValueComparer;
    }
}
