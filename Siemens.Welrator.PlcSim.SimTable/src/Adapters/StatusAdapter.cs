/*
 * Supplies the Status cell of a row: an icon bitmap, a tooltip and a background color. Each read
 * takes the IAddress attributes from CoreObject, asks the RowStateChecker resolved from Ioc for a
 * RowState, and looks that state up in a fixed table. A missing core object or a missing address
 * falls back to the Default entry. In effect the value is read-only, because the setters and
 * SetValueWithoutCommand do nothing, and there are no external event subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.SimTable.BusinessLogic;

#nullable enable

namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
   internal class StatusAdapter : PropertyAdapterBase, IBusinessLogicObject, IPropertyAdapter
   {
        public ICoreObject? CoreObject { get; set; }

        /// <summary>
        /// Returns this adapter only when it is an instance of the requested type, and null
        /// otherwise.
        /// </summary>
        public object? GetService(Type serviceType)
        {
            if(!serviceType.IsInstanceOfType(this))
                return null;
            return this;
        }

        public void SetValueWithoutCommand(object? value)
        {}

        public object? PropertyValue
        {
            // Yields null for the states that have no icon, such as Default and Safety; otherwise
            // a new bitmap is made on each read.
            get { return GetCellData().Icon?.ToBitmap(); }
            set
            {}
        }

        /// <summary>
        /// Background override shared by the Safety and SafetyTag states.
        /// </summary>
        private static readonly Color SafetyColor = ColorTranslator.FromHtml("#FFFE00");

        /// <summary>
        /// Maps each row state to its icon, tooltip resource key and color override; a state
        /// missing from this table makes the lookup throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<RowState, CellData> CellDataByRowState = new Dictionary<RowState, CellData>
        {
            {
                RowState.Default, new CellData(null, null, null)
            },
            {
                RowState.HasTag, new CellData(Resource.ICO_PE_Tag, null, null)
            },
            {
                RowState.InvalidAddress, new CellData(Resource.ICO_PE_InfoErrorCriticalDark, null, null)
            },
            {
                RowState.InvalidTag, new CellData(Resource.ICO_PE_InfoWarningDark, @"StatusInvalidTagToolTip", null)
            },
            {
                RowState.ForcedAddress, new CellData(Resource.ICO_IECPL_Forced, @"StatusForcedAddressToolTip", null)
            },
            {
                RowState.Safety, new CellData(null, null, SafetyColor)
            },
            {
                RowState.SafetyTag, new CellData(Resource.ICO_PE_Tag, null, SafetyColor)
            },
            {
                RowState.LacksModule, new CellData(Resource.ICO_PlcSim_Module_Unconfigured, @"StatusLacksModuleToolTip", null)
            },
            {
                RowState.LacksModuleForced, new CellData(Resource.ICO_PlcSim_Force_Unconfigured_Module, @"StatusLacksModuleForcedToolTip", null)
            }
        };

        public MultiLanguageString? TooltipText
        {
            get
            {
                CellData cellData = GetCellData();
                // States without a tooltip key, e.g. HasTag, give no tooltip.
                if(string.IsNullOrEmpty(cellData.TooltipId))
                {
                    return null;
                }
                // The key is resolved against the Resource type, e.g. InvalidTag uses
                // StatusInvalidTagToolTip.
                return new MultiLanguageString(cellData.TooltipId, typeof(Resource));
            }
        }

        public Color CellColor
        {
            get
            {
                Color? cellColorOverride = GetCellData().CellColor;
                if(!cellColorOverride.HasValue)
                {
                    // A fixed default color is used whenever the state has no override.
                    return ColorTranslator.FromHtml("#E1E1E1");
                }
                return cellColorOverride.GetValueOrDefault();
            }
        }

        public TypeConverter? TypeConverter
        {
            get { return null; }
        }

        public object? TypeEditor
        {
            get { return null; }
        }

        /// <summary>
        /// Reports the cell as editable, but any value written to PropertyValue is discarded.
        /// </summary>
        public bool ReadOnly
        {
            get { return false; }
        }

        public bool Browsable
        {
            get { return false; }
        }

        public bool Enable
        {
            get { return true; }
        }

        public string PropertyName
        {
            get { return @"Status"; }
        }
        
        public object? PropertyOwner
        {
            get { return null; }
        }

        /// <summary>
        /// Matches PropertyValue, which yields a Bitmap or null.
        /// </summary>
        public Type PropertyType
        {
            get { return typeof(Bitmap); }
        }
        
        protected override void SubscribeToExternalEvents()
        {}

        protected override void UnsubscribeFromExternalEvents()
        {}

        private CellData GetCellData()
        {
            if(CoreObject == null)
            {
                return CellDataByRowState[RowState.Default];
            }
            IAddress address = CoreObject.GetAttributes<IAddress>();
            if(address == null)
            {
                return CellDataByRowState[RowState.Default];
            }

            // The checker is resolved again on every call, and the cell properties call this
            // separately, so a single repaint evaluates the row state several times.
            RowState rowState = Ioc.Resolve<RowStateChecker>().Check(address);
            return CellDataByRowState[rowState];
        }

        /// <summary>
        /// Immutable row of the state table; a null member means no icon, no tooltip or no color
        /// override.
        /// </summary>
        private class CellData
        {
            public CellData(Icon? icon, string? tooltipId, Color? cellColor)
            {
                Icon = icon;
                TooltipId = tooltipId;
                CellColor = cellColor;
            }

            public Icon? Icon { get; }
            public string? TooltipId { get; }
            public Color? CellColor { get; }
        }

        public static StatusAdapter? GetBl(ICoreObject o)
        {
            return o.GetBl<StatusAdapter>("PlcSim.SimTable.Adapter.Status");
        }
    }
}
