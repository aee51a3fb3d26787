namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Resources;

    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.PlcSim.BL.BusinessLogic;
    using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.Common.Annotations;
    using Siemens.Welrator.PlcSim.Common.Util;
    using Siemens.Welrator.PlcSim.SimTable.Adapters.Common;
    using Siemens.Welrator.PlcSim.SimTable.TypeConverters;
    using Siemens.Welrator.PlcSim.SimTable.Validators;
    using Siemens.Welrator.PlcSim.VariableService;
    using Siemens.Welrator.PlcSim.VariableService.Tags;

    internal class NameAdapter : AddressAdapterBase
    {
        private readonly ReflectionServiceContainer Services;

        public NameAdapter(
            UndoDescription undoDescription,
            TagValidator validator,
            TagTypeConverter typeConverter,
            NamePropertyName name,
            TagService tags,
            RowIdentityTagOrAddress rowName,
            RowIdentityTagOrAddress tagOrAddressIdentity)
            : base(undoDescription, rowName, validator, name)
        {
            TypeConverter = typeConverter;
            Services = new ReflectionServiceContainer(this, tags.AutoComplete);
        }

        public override TypeConverter TypeConverter { get; }

        public override string PropertyName
        {
            get { return "Name"; }
        }

        public override object GetService(Type serviceType)
        {
            return Services.GetService(serviceType) ?? base.GetService(serviceType);
        }

        public static NameAdapter GetBl(ICoreObject co)
        {
            return co.GetBl<NameAdapter>("PlcSim.SimTable.Adapter.Name");
        }
    }

    [UsedImplicitly]
    internal class NameAdapterBlFactory : SimpleBlFactory<NameAdapter>
    {
    }

    public class NamePropertyName : IPropertyLocalization
    {
        private readonly MultiLanguageString Name = MultiLanguage.Load(() => NamePropertyNameResources.Name);

        public NamePropertyName()
        {
            this.RegisterSingleton();
        }

        public MultiLanguageString GetAttributeName(ITypeDescriptorContext typeContext)
        {
            return Name;
        }
    }

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [DebuggerNonUserCode]
    internal class NamePropertyNameResources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        [SuppressMessage(
            "Microsoft.Performance",
            "CA1811:AvoidUncalledPrivateCode")]
        internal NamePropertyNameResources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null) {
                    resourceMan = new ResourceManager(
                        "Siemens.Welrator.PlcSim.SimTable.Adapters.NamePropertyNameResources",
                        typeof(NamePropertyNameResources).Assembly);
                }

                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Name => ResourceManager.GetString("Name", resourceCulture);
    }
}
