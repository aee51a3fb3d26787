/*
 * Upgrades stored library version objects during project conversion, but only when the recorded
 * old version of the library type object is exactly 1.0.0.0. OnConvert loads the core persistence
 * service, reads that old version and runs the package conversion in that one case; for any other
 * version it returns success without changes. The conversion queries every object derived from the
 * library version type. For each one it copies ten named attributes from the object's expando set
 * into its library version attribute set and clears them in the expando set. It then repairs
 * extension-library consistency through a navigator and fixer built from the first object's
 * context.
 */
#region Using-Directives

using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame.Filter.Factory;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame.Conversion;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects;

#endregion

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.ConversionHooks
{
    class DcbLibraryVersionObjectConvertHook : AbstractDlcBase, IConvertPhaseHook, IBusinessLogicObjectFactory
    {
        #region Methods

        #region IConvertPhaseHook Member

        bool IConvertPhaseHook.OnConvert(IConvertInfo conversionInfo)
        {
            Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.Argument.VerifyNotNull(conversionInfo, "conversionInfo");

            bool success = true;
            ICorePersistence persistence = Dcc.Common.Tools.Utilities.LoadService<ICorePersistence>(this.WorkingContext, DccLogic.Common.DlcServiceIds.s_CorePersistence);
            Version oldVersion = conversionInfo.GetOldVersion(persistence.Meta.GetObjectType(Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryTypeObjectData.TypeId));
            bool conversionFrom_1_0_0_0_To_1_0_0_1 = (oldVersion.Major == 1) && (oldVersion.Minor == 0) && (oldVersion.Build == 0) && (oldVersion.Revision == 0);

            if (conversionFrom_1_0_0_0_To_1_0_0_1)
            {
                success = ConvertPackageRevision0ToPackageRevision1(persistence, conversionInfo);
            }

            return success;
        }
        #endregion

        #region IBusinessLogicObjectFactory Member

        /// <summary>
        /// Returns null for every core object, so this hook supplies no business logic object.
        /// </summary>
        IBusinessLogicObject IBusinessLogicObjectFactory.CreateBusinessLogicObject(ICoreObject coreObject,
                                                                                        int serviceCookie)
        {
            //// nothing to do
            return null;
        }

        private bool ConvertPackageRevision0ToPackageRevision1(ICorePersistence persistence,
                                                               IConvertInfo conversionInfo)
        {
            IQueryExpression queryExpression =
                persistence.CreateQuery("SELECT OBJECTS FROM DERIVED(" + DcbLibraryVersionObjectData.FullName + ")");
            ICoreObjectCollection dcbLibraryVersionObjectsCollection =
                persistence.ProjectContext.GetCoreObjectCollection(queryExpression, CollectionFlag.None);

            // A project with no library version objects has nothing to move or repair, so the
            // conversion counts as successful.
            if (dcbLibraryVersionObjectsCollection.Count == 0)
            {
                return true;
            }

            // The hook cycle already passed by the first object stands for the whole collection;
            // until it has reached StructureConversion, the method stops before touching any
            // attribute and reports false.
            if (conversionInfo.GetAlreadyPassedHookCycle(dcbLibraryVersionObjectsCollection[0]) <
                LifeCycle.StructureConversion)
            {
                return false;
            }


            MoveAttributes(dcbLibraryVersionObjectsCollection);

            // Only the first object is used here, and only for its context, from which the
            // navigator's library data is read.
            FixConsistencyIssuesOfAllDcbExtensionLibraries(dcbLibraryVersionObjectsCollection[0]);

            return true;
        }

        private void FixConsistencyIssuesOfAllDcbExtensionLibraries(ICoreObject anyCoreObjectForContext)
        {

            TiaLibraryNavigatorForDcbEntities navi = new TiaLibraryNavigatorForDcbEntities(LibraryHelpers.GetLibraryData(anyCoreObjectForContext.Context));
            UpdateDcbExtensionLibGuidsAndRemoveZombieLibs(navi);
        }

        private void UpdateDcbExtensionLibGuidsAndRemoveZombieLibs(TiaLibraryNavigatorForDcbEntities navi)
        {
            TiaLibConsistencyProblemFixer fixer = new TiaLibConsistencyProblemFixer(navi);
            fixer.FixConsistencyIssues();
        }

        void MoveAttributes(ICoreObjectCollection dcbLibraryVersionObjectsCollection)
        {
            // Only expando attributes with these names are moved; an attribute with any other name
            // stays in the expando set.
            HashSet<String> attributesToExpando = new HashSet<string>
                                                      {
                                                          "DcbLibraryZipFile", "DcbLibraryFileName", 
                                                          "DcbLibraryGuid", "DcbLibraryMajor", 
                                                          "DcbLibraryMinor", "DcbLibraryServicePack",
                                                          "DcbLibraryHotfix", "DcbLibraryVersion",
                                                          "DcbLibraryName", "DcbLibraryOaName"
                                                      };
            foreach (ICoreObject coreObject in dcbLibraryVersionObjectsCollection)
            {
                IGenericAttributeSet libraryVersionInterface = 
                    coreObject.GetAttributeSet(typeof(ILibraryVersionData)) as IGenericAttributeSet;
                IGenericAttributeSet expandoAttributeSet = 
                    coreObject.GetAttributeSet(typeof(ICoreExpandoAttributes)) as IGenericAttributeSet;
                // Each matching value is written under the same name into the library version
                // attribute set before it is cleared in the expando set.
                foreach (string attribute in expandoAttributeSet.Names)
                {
                    string attributeAsString = attribute.ToString();

                    if (!attributeAsString.IsNullOrEmpty() && attributesToExpando.Contains(attributeAsString))
                    {
                        //set the value of the attribute from expando to the interface attribute
                        libraryVersionInterface.SetAttribute(attributeAsString,
                                                             expandoAttributeSet.GetAttribute(attributeAsString));

                        DeleteAttribute(expandoAttributeSet, attributeAsString);
                    }
                }
            }
        }

        /// <summary>
        /// An attribute is removed by setting its value to null.
        /// </summary>
        private void DeleteAttribute(IGenericAttributeSet attributeSet, string attributeName)
        {
            attributeSet.SetAttribute(attributeName, null);
        }

        #endregion
        #endregion
    }
}
