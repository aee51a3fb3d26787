/*
 * Builds the business-logic objects for DCB block instances. Each core object gets a
 * DcbBlockInstanceLogicObject that shares the factory's WorkingContext, and the base service table
 * is extended so the instance itself answers browsing and property-container requests.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.Library.BusinessLogic;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    internal class DcbBlockInstanceBusinessLogicObjectFactory : ByRefInstanceLogicFactory
    {
        #region Protected methods  

        protected override IByRefInstanceObject CreateInstanceLogic(ICoreObject coreObject)
        {
            return new DcbBlockInstanceLogicObject(WorkingContext, coreObject);
        }

        protected override Dictionary<Type, object> GetAdditionalServices(IInstanceObject instance)
        {
            // Dictionary.Add throws if the base table already holds either key, so the base must
            // not register IBrowsable or IPropertyContainer itself.
            var services = base.GetAdditionalServices(instance);

            services.Add(typeof(IBrowsable), instance);
            services.Add(typeof(IPropertyContainer), instance);

            return services;
        }

        #endregion


    }
}
