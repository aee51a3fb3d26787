/*
 * Answers service requests for a DCB block instance. IPropertyContainer and IBrowsable both
 * resolve to the wrapped instance object, mirroring the services the instance factory registers,
 * and any other type yields null without asking the base class.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.Library.Support.Instance;
using Siemens.Automation.CommonServices.Library.Support.Type;


namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    internal class DcbBlockInstanceSupportProvider : InstanceSupportProviderBase, IByRefInstanceSupportProvider
    {
        public DcbBlockInstanceSupportProvider(IInstanceObject instance) : base(instance)
        {
        }

        public override object GetService(Type serviceType)
        {
            if (serviceType == typeof(Siemens.Automation.Basics.DataBinding.IPropertyContainer))
                return InstanceObject;

            else if (serviceType == typeof(IBrowsable))
                return InstanceObject;

            return null;
        }
    }

}
