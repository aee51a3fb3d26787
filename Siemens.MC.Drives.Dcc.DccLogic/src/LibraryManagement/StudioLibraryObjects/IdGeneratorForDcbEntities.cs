/*
 * Derives deterministic GUIDs for DCB library and block objects from name strings, so the same
 * library name, version and block name always map to the same GUID. Keys join the library name,
 * block type name and version with "::", and a version is written as "V" followed by the major,
 * minor, service pack and hotfix numbers. Type-level keys leave the version out, so every version
 * of a library or block type shares one type GUID, while version-level keys include it.
 */
using System;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{

    // ReSharper disable once InconsistentNaming
    internal static class IdGeneratorForDcbEntities
    {
        private const string Separator = "::";
        internal static Guid CreateGuidForDcbLibraryTypeObject(string dcbLibName)
        {
            return GuidGenerator.CreateNameBasedGuidInDcbNameSpace(dcbLibName);
        }

        /// <summary>
        /// Only the library name is taken from the descriptor, so this gives the same GUID as the
        /// string overload for that name.
        /// </summary>
        internal static Guid CreateGuidForDcbLibraryTypeObject(DccOaApplicationDescriptor oaDescriptor)
        {
            var dcbLibName = GetLibName(oaDescriptor);
            return CreateGuidForDcbLibraryTypeObject(dcbLibName);
        }


        internal static Guid CreateGuidForDcbLibraryVersionObject(DccOaApplicationDescriptor oaApplicationDescriptor)
        {
            return GuidGenerator.CreateNameBasedGuidInDcbNameSpace(GetLibNameWithVersion(oaApplicationDescriptor));
        }




        internal static Guid CreateGuidForBlockTypeObject(DccOaApplicationDescriptor oaApplicationDescriptor, string dcbBlockTypeName)
        {
            return GuidGenerator.CreateNameBasedGuidInDcbNameSpace(GetBlockTypeNameWithLibNoVersion(oaApplicationDescriptor, dcbBlockTypeName));
        }

        internal static Guid CreateGuidForBlockVersionObject(DccOaApplicationDescriptor oaApplicationDescriptor, string dcbBlockTypeName)
        {
            return GuidGenerator.CreateNameBasedGuidInDcbNameSpace(GetBlockTypeNameWithLibAndVersion(oaApplicationDescriptor, dcbBlockTypeName));
        }

        internal static string GetLibName(DccOaApplicationDescriptor oaDescriptor)
        {

            return oaDescriptor.LibraryName;
        }

        internal static string GetLibNameWithVersion(DccOaApplicationDescriptor oaApplicationDescriptor)
        {
            return GetLibName(oaApplicationDescriptor) + Separator + LibVerString(oaApplicationDescriptor);
        }

        internal static string GetBlockVerString(DccOaApplicationDescriptor oaApplicationDescriptor, string typeName)
        {
            
            return LibVerString(oaApplicationDescriptor);
        }

        internal static string GetBlockTypeNameWithLibNoVersion(DccOaApplicationDescriptor oaApplicationDescriptor, string dcbBlockTypeName)
        {
            return GetLibName(oaApplicationDescriptor) + Separator + dcbBlockTypeName;
        }

        internal static string GetBlockTypeNameWithLibAndVersion(DccOaApplicationDescriptor oaApplicationDescriptor, string dcbBlockTypeName)
        {
            return GetBlockTypeNameWithLibNoVersion(oaApplicationDescriptor, dcbBlockTypeName) + Separator + GetBlockVerString(oaApplicationDescriptor, dcbBlockTypeName);
        }

        private static string LibVerString(DccOaApplicationDescriptor oaApplicationDescriptor)
        {
            var x = oaApplicationDescriptor;
            return $@"V{x.MajorVersion}.{x.MinorVersion}.{x.ServicePackVersion}.{x.HotfixVersion}";
        }
    }


}
