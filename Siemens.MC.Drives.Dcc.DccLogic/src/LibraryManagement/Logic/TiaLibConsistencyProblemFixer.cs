/*
 * Repairs DCB library entries in a TIA library through the navigator given to the constructor.
 * FixConsistencyIssues first deletes version objects that define no block types, then deletes type
 * objects without version objects, so a type emptied by the first pass is removed by the second.
 * It then recomputes the GUIDs that DcbLibraryImporter derives from names and application
 * descriptors, skipping every library whose name appears in a mismatch between a type name and the
 * library name of its first version object. Each deletion or GUID change sets a flag that
 * AnyProblemsFixed reports.
 */
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{

    internal class TiaLibConsistencyProblemFixer
    {
        private readonly ITiaLibraryNavigatorForDcbEntities m_LibraryNavi;
        /// <summary>
        /// Never reset, so it reports whether any call on this instance changed something.
        /// </summary>
        private bool m_SomeGuidsHaveBeenFixed;

        public TiaLibConsistencyProblemFixer(ITiaLibraryNavigatorForDcbEntities libraryData)
        {
            m_LibraryNavi = libraryData;
        }

        public bool AnyProblemsFixed()
        {
            return m_SomeGuidsHaveBeenFixed;
        }

        internal void FixConsistencyIssues()
        {
            RemoveZombieDcbLibraries();
            UpdateGuidsOfAllNonDuplicatedDcbLibraryEntities();
        }

        private void RemoveZombieDcbLibraries()
        {
            RemoveDcbLibVersionObjectsWithoutAnyDcbTypes();
            RemoveDcbLibTypeObjectsWithoutAnyDcbVersionObjects();
        }

        private void RemoveDcbLibTypeObjectsWithoutAnyDcbVersionObjects()
        {
            // Candidates are collected first and deleted afterwards, so the navigator's sequence
            // is not changed while it is being enumerated.
            List<IULibraryTypeObject> dcbLibTypesToDelete = new List<IULibraryTypeObject>();
            foreach (var dcbLibType in m_LibraryNavi.GetDcbLibraryTypeObjects())
            {
                if (!dcbLibType.GetVersionObjects().Any())
                {
                    dcbLibTypesToDelete.Add(dcbLibType);
                }
            }
            foreach (var libTypeToDelete in dcbLibTypesToDelete)
            {
                m_SomeGuidsHaveBeenFixed = true;
                libTypeToDelete.Delete();
            }
        }

        private void RemoveDcbLibVersionObjectsWithoutAnyDcbTypes()
        {
            // Collected before any deletion, as above; a version object is removed when it defines
            // no block type.
            List<IULibraryVersionObject> dcbLibVerObjectsToDelete = new List<IULibraryVersionObject>();
            foreach (var dcbLibType in m_LibraryNavi.GetDcbLibraryTypeObjects())
            {
                foreach (var dcbLibVerObj in dcbLibType.GetVersionObjects())
                {
                    if (!dcbLibVerObj.GetDefinedDcbTypeVerObjects().Any())
                    {
                        dcbLibVerObjectsToDelete.Add(dcbLibVerObj);
                    }
                }
            }
            foreach (var libVerObjToDelete in dcbLibVerObjectsToDelete)
            {
                m_SomeGuidsHaveBeenFixed = true;
                libVerObjToDelete.Delete();
            }
        }

        private void UpdateGuidsOfAllNonDuplicatedDcbLibraryEntities()
        {
            foreach (var dcbLibTypeObject in GetDcbLibrariesImportedOnlyOnce())
            {
                RepairLibGuid(dcbLibTypeObject);
            }
        }

        private void RepairLibGuid(IULibraryTypeObject dcbLib)
        {
            RepairDcbLibTypeVersionGuid(dcbLib);
        }

        private void RepairDcbLibTypeVersionGuid(IULibraryTypeObject dcbLib)
        {
            // The type GUID is fixed before the version objects are walked.
            UpdateLibVersionObjectGuidIfNecessary(dcbLib);
            foreach (var libVerObj in dcbLib.GetVersionObjects())
            {
                RepairLibVerObjectGuid(libVerObj);
            }
        }

        private void UpdateLibVersionObjectGuidIfNecessary(IULibraryTypeObject dcbLib)
        {
            // The expected GUID depends only on dcbLib.Name; any difference overwrites the stored
            // value.
            Guid libTypeGuid = DcbLibraryImporter.CreateGuidForDcbLibraryTypeObject(dcbLib.Name);
            if (libTypeGuid != dcbLib.TiaLibTypeGuid)
            {
                dcbLib.TiaLibTypeGuid = libTypeGuid;
                m_SomeGuidsHaveBeenFixed = true;
            }
        }

        private void RepairLibVerObjectGuid(IULibraryVersionObject libverObj)
        {
            // Block type GUIDs are rewritten only when the version GUID differed; a matching
            // version GUID leaves its blocks untouched.
            Guid libVersionGuid = DcbLibraryImporter.CreateGuidForDcbLibraryVersionObject(libverObj.OaDescriptor);
            if (libVersionGuid != libverObj.TiaLibVersionGuid)
            {
                libverObj.TiaLibVersionGuid = libVersionGuid;
                m_SomeGuidsHaveBeenFixed = true;
                RepairGuidOfBlockTypesInLib(libverObj);
            }
        }

        private void RepairGuidOfBlockTypesInLib(IULibraryVersionObject libverObj)
        {
            DccOaApplicationDescriptor libOaDescriptor = libverObj.OaDescriptor;
            // Each defined block gets version and type GUIDs derived from the library descriptor
            // and the block name, and the flag is set even when the values were already right.
            foreach (var blockTypeVerObj in libverObj.GetDefinedDcbTypeVerObjects())
            {
                var blockTypeObj = blockTypeVerObj.GetDcbTypeObject();
                string blockName = blockTypeObj.Name;
                blockTypeVerObj.TiaLibVersionGuid = DcbLibraryImporter.CreateGuidForBlockVersionObject(libOaDescriptor, blockName);
                blockTypeObj.TiaLibTypeGuid = DcbLibraryImporter.CreateGuidForBlockTypeObject(libOaDescriptor, blockName);
                m_SomeGuidsHaveBeenFixed = true;
            }
        }

        private IEnumerable<IULibraryTypeObject> GetDcbLibrariesImportedOnlyOnce()
        {
            IEnumerable<IULibraryTypeObject> allLibraryTypes = m_LibraryNavi.GetDcbLibraryTypeObjects();
            // Can't fix Guids of doubly imported libraries,
            // because in Openness, the type name is the identifying element of a master copy,
            // so only the first one of doubly imported libraries would be examined.
            HashSet<string> doublyImportedLibs = FindDoublyImportedDcbLibraries(allLibraryTypes);

            List<IULibraryTypeObject> importedOnlyOnceLibs = new List<IULibraryTypeObject>();
            foreach (var libraryType in allLibraryTypes)
            {
                if (!doublyImportedLibs.Contains(libraryType.Name))
                {
                    importedOnlyOnceLibs.Add(libraryType);
                }
            }
            return importedOnlyOnceLibs;
        }

        private HashSet<string> FindDoublyImportedDcbLibraries(IEnumerable<IULibraryTypeObject> allLibraryTypes)
        {
            HashSet<string> doublyImportedLibs = new HashSet<string>();
            // Doubly imported libs always have improper Guids
            foreach (var dcbLibObject in allLibraryTypes)
            {
                // Only the first version object is compared, and a library without versions is
                // never marked.
                var firstversionObject = dcbLibObject.GetVersionObjects().FirstOrDefault();
                if (firstversionObject != null)
                {
                    string libTypeObjectName = dcbLibObject.Name;
                    string libVersionObjectName = firstversionObject.OaDescriptor.LibraryName;
                    if (!libVersionObjectName.Equals(libTypeObjectName))
                    {
                        // Both names are recorded, so every type named either way is skipped.
                        // Example: type A whose first version names library B adds A and B,
                        // excluding types A and B alike.
                        doublyImportedLibs.Add(libVersionObjectName);
                        doublyImportedLibs.Add(libTypeObjectName);
                    }
                }
            }
            return doublyImportedLibs;
        }

    }
}
