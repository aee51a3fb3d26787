/*
 * Wraps a DCB block version core object, which is checked at construction, and navigates from it
 * to the library version that owns it and to its type object, building a new wrapper on each call.
 * Its name, guid and version are read from attribute sets on each access.
 */
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.Library.Model;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Extensions;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    internal class ULibraryDcbTypeVersionObject : IULibraryDcbTypeVersionObject
    {
        public string DcbTypeName => CoreObject.GetAttributeSet<IDcbBlockAttributeSet>().DcbName;

        public Guid TiaLibVersionGuid
        {
            get
            {
                return CoreObject.GetAttributeSet<IVersionInfo>().VersionGuid;
            }

            set
            {
                CoreObject.GetAttributeSet<IVersionInfo>().VersionGuid = value;
            }
        }

        public LibraryVersion LibraryVersion
        {
            get
            {
                VersionData version = CoreObject.GetAttributeSet<IVersionInfo>().Version;
                // Only Major, Minor and Build are carried over into LibraryVersion.
                return new LibraryVersion(version.Major, version.Minor, version.Build);
            }
        }

        public ICoreObject CoreObject { get; }

        public IVersionObject VersionObject => CoreObject.GetLogicObject<IVersionObject>();

        /// <summary>
        /// Builds a new ULibrary through its attribute-reading constructor, so each access reads
        /// the library attributes again and throws if they are missing.
        /// </summary>
        public IULibraryVersionObject ULibraryVersionObject => new ULibrary(CoreObject.GetDcbLibraryVersionObject());

        public ULibraryDcbTypeVersionObject(ICoreObject dcbTypeVerObj)
        {
            if (dcbTypeVerObj.GetObjectType().Id != DcbBlockVersionObjectData.TypeId)
            {
                throw new ArgumentException("ICoreObject must be DcbBlockVersionObjectData!");
            }

            CoreObject = dcbTypeVerObj;
        }

        public IULibraryDcbTypeTypeObject GetDcbTypeObject()
        {
            // The linked type object is passed to the ULibraryDcbTypeTypeObject constructor, which
            // checks it for null and for the DcbBlockTypeObjectData type.
            return new ULibraryDcbTypeTypeObject(CoreObject.GetLinkedObject(DcbBlockVersionObjectData.VersionObjectToTypeObject));
        }
    }
}
