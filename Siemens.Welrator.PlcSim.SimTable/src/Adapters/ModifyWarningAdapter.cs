/*
 * Shows a 16×16 warning bitmap in a row while that row's ModifyEnabled adapter reports true, and
 * null otherwise. Assigning CoreObject looks up the ModifyEnabledAdapter of the same core object.
 * So CoreObject must be set before PropertyValue is read or events are subscribed. Subscribing
 * forwards that adapter's PropertyChanged, so the icon refreshes whenever the flag changes. The
 * value setters do nothing, which keeps the property display-only.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Resources;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.SimTable.Adapters.Common;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame.Notification;

namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    internal class ModifyWarningAdapter : PropertyAdapterBase, IBusinessLogicObject, IPropertyAdapter, IServiceProvider
    {
        private static readonly Bitmap WarningIcon;
        private ModifyEnabledAdapter ModifyEnabled;

        static ModifyWarningAdapter()
        {
            var ass = Assembly.GetExecutingAssembly();
            // The icon is loaded and converted once in the static constructor and shared by all
            // instances.
            WarningIcon = new Icon(new ResourceManager("Siemens.Welrator.PlcSim.SimTable.Resource", ass).Get<Icon>("ICO_PE_InfoWarningDark"), 16, 16).ToBitmap();
        }

        private ICoreObject _CoreObject;
        
        public ICoreObject CoreObject
        {
            get => _CoreObject;
            set
            {
                _CoreObject = value;
                // The ModifyEnabled lookup is tied to this setter; if the core object changes, the
                // partner adapter changes with it.
                ModifyEnabled = ModifyEnabledAdapter.GetBl(CoreObject);
            }
        }
        public object GetService(Type serviceType)
        {
            // Returns this adapter for any type it implements, and null otherwise, without
            // consulting a base provider.
            if (serviceType.IsInstanceOfType(this))
            {
                return this;
            }
            return null;
        }

        public void SetValueWithoutCommand(object value)
        { }

        public object PropertyValue
        {
            get
            {
                // ModifyEnabledAdapter returns false when read-only, so read-only rows never show
                // the icon.
                if ((bool)ModifyEnabled.PropertyValue)
                {
                    return WarningIcon;
                }
                return null;
            }

            set
            { }
        }

        public MultiLanguageString TooltipText => null;

        public TypeConverter TypeConverter => null;
        public object TypeEditor => null;
        public bool ReadOnly => false;
        public bool Browsable => false;
        public bool Enable => true;
        public string PropertyName => "ModifyWarning";

        public object PropertyOwner => null;
        public Type PropertyType => typeof(Bitmap);

        protected override void SubscribeToExternalEvents()
        {
            // Re-raises the partner's change notification from this adapter, so the UI re-reads
            // the icon.
            ModifyEnabled.PropertyChanged += FirePropertyChanged;
        }

        protected override void UnsubscribeFromExternalEvents()
        {
            ModifyEnabled.PropertyChanged -= FirePropertyChanged;
        }

        public static ModifyWarningAdapter GetBl(ICoreObject o)
        {
            return o.GetBl<ModifyWarningAdapter>("PlcSim.SimTable.Adapter.ModifyWarning");
        }
    }
}
