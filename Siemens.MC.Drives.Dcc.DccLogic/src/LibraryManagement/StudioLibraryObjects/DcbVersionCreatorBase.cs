/*
 * Builds an empty version object for a library entry: CreateVersionObject assembles initializer
 * attributes, has the base creator make the core object under the parent, runs CreateContent,
 * which adds nothing here, and then applies cultures taken from the version object's default
 * source culture manager.
 */
using System;
using System.Collections.Specialized;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.Library.Model;
using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    internal abstract class DcbVersionCreatorBase : ByRefVersionCreator
    {
        protected override void CreateContent(ICoreObject versionCoreObject)
        {
            // this is a void version object we need no content here!
        }

        /// <summary>
        /// The steps must run in this order, because SetCulture reads the version logic object from
        /// the core object that CreateVersionCoreObject has just produced.
        /// </summary>
        internal ICoreObject CreateVersionObject(ICoreObject parent, VersionData versionData,
            Guid versionGuid)
        {
            var createParams = CreateParams(parent, versionData, versionGuid);
            var coreObject = CreateVersionCoreObject(parent, parent.Context, createParams);
            CreateContent(coreObject);
            SetCulture(coreObject);
            return coreObject;
        }

        private ICreateParams CreateParams(ICoreObject parent, VersionData versionData, Guid versionGuid)
        {
            // The name stored as OriginalLibrary comes from the core attributes of the parent's
            // "Project" root.
            var libraryAttributes =
                parent.GetRoot("Project")
                    .GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;

            var versionInformation = new ListDictionary()
            {
                {"VersionGuid", versionGuid},
                {"Version", versionData}
            };

            var attrs = new ListDictionary
            {
                {
                    "State", CoreLibObjectState.Visible
                },
                {"OriginalLibrary", libraryAttributes.Name}
            };

            // The initializer maps each attribute-set interface to its values, so the new object
            // receives its version identity and data together with a visible library state in one
            // creation call.
            var attributes = new ListDictionary
            {
                {typeof(IVersionInfo), versionInformation},
                {typeof(ICoreLibObjectAttributes), attrs}
            };

            return new CreateParams
            {
                Initializer = attributes,
                MakeUnique = true
            };
        }

        private void SetCulture(ICoreObject coreObject)
        {
            var versionObject = coreObject.GetLogicObject<IVersionObject>();
            SetCultures(versionObject, GetDefaultSourceCultureManager(versionObject));
        }
    }
}
