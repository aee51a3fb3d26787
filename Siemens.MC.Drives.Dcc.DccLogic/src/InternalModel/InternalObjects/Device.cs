using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    /// <summary>
    /// Holds one device's drive objects keyed by id, the drive-object ids and names of the current
    /// project, and a cache that maps imported drive-object ids to ids in the project.
    /// </summary>
    internal class Device
    {
        private readonly Dictionary<ushort, DriveObject> m_InternalDriveObjectsIdAndObject;

        private readonly Dictionary<ushort, String> m_DriveObjectIdsAndNamesInProject;

        /// <summary>
        /// Cache keyed by the imported id, with the project id and project name as the value. An
        /// entry is returned unchanged on later calls, even if the project list has changed since.
        /// </summary>
        private readonly Dictionary<ushort, KeyValuePair<ushort, string>> m_ImportedAndActualDriveObjectIdMap;

        #region Public Members

        /// <summary>
        /// Returns the drive object with id 1, or null if none was added.
        /// </summary>
        internal DriveObject ControlUnit
        {
            get
            {
                DriveObject driveObject = null;
                m_InternalDriveObjectsIdAndObject.TryGetValue(1, out driveObject);
                return driveObject;
            }
        }

        #endregion

        #region Constructor

        internal Device()
        {
            m_InternalDriveObjectsIdAndObject = new Dictionary<ushort, DriveObject>();
            m_DriveObjectIdsAndNamesInProject = new Dictionary<ushort, string>();
            m_ImportedAndActualDriveObjectIdMap = new Dictionary<ushort, KeyValuePair<ushort, string>>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Ids must be unique, so a second drive object with the same id throws instead of
        /// replacing the first.
        /// </summary>
        internal void AddDriveObject(DriveObject driveObject)
        {
            if (m_InternalDriveObjectsIdAndObject.ContainsKey(driveObject.DriveObjectId))
            {
                throw new ArgumentException("The driveObject Id exists!");
            }

            m_InternalDriveObjectsIdAndObject.Add(driveObject.DriveObjectId, driveObject);
        }

        internal DriveObject[] GetDriveObjects()
        {
            return m_InternalDriveObjectsIdAndObject.Values.ToArray();
        }

        /// <summary>
        /// Linear, case-sensitive ordinal scan where the first match wins. Returns null when no
        /// name matches.
        /// </summary>
        internal DriveObject GetDriveObjectByName(string name)
        {
            foreach(DriveObject driveObject in m_InternalDriveObjectsIdAndObject.Values)
            {
                if (driveObject.Name.Equals(name)) return driveObject;
            }

            return null;
        }

        internal DriveObject GetDriveObjectById(ushort driveObjectId)
        {
            DriveObject driveObject;
            m_InternalDriveObjectsIdAndObject.TryGetValue(driveObjectId, out driveObject);
            return driveObject;
        }

        /// <summary>
        /// Replaces the name of an id that already exists instead of throwing.
        /// </summary>
        internal void AddDriveObjectToActualProjectDriveList(ushort driveObjectId, string driveObjectName)
        {
            m_DriveObjectIdsAndNamesInProject[driveObjectId] = driveObjectName;
        }

        internal string GetActualProjectDriveObjectNameById(ushort id)
        {
            string driveObjectName;
            m_DriveObjectIdsAndNamesInProject.TryGetValue(id, out driveObjectName);
            return driveObjectName;
        }

        /// <summary>
        /// Returns 0 when the name is not found, and callers read 0 as "not in project". If names
        /// repeat, which id is returned depends on dictionary enumeration order.
        /// </summary>
        internal ushort GetActualProjectDriveObjectIdByName(string name)
        {
            foreach(KeyValuePair<ushort, string> driveObjectIdNamePair in m_DriveObjectIdsAndNamesInProject)
            {
                if (driveObjectIdNamePair.Value.Equals(name)) return driveObjectIdNamePair.Key;
            }

            return 0;
        }

        /// <summary>
        /// Every outcome but id 63's is cached under importedDoId, including misses. For id 63 the
        /// name is resolved from actualDoId on every call, because the key ignores actualDoId.
        /// </summary>
        internal KeyValuePair<ushort, string> FindDoInfoInProjectBasedOnName(ushort actualDoId, ushort importedDoId)
        {
            KeyValuePair<ushort, string> doInformationInProject = new KeyValuePair<ushort, string>(0, null);
            // check in import map
            if (63 != importedDoId && m_ImportedAndActualDriveObjectIdMap.TryGetValue(importedDoId, out doInformationInProject))
            {
                return doInformationInProject;
            }
            // for local drive object reference we only have to refresh the drive object name. with ADT-220025 we allow now alternatively to have the actual drive object
            if (63 == importedDoId) //<! local drive object
            {
                // Keeps 63 as the id and takes only the name from the project; it is not cached. The
                // Add calls below cannot hit a duplicate, because the cache lookup above missed.
                return new KeyValuePair<ushort, string>(63, this.GetActualProjectDriveObjectNameById(actualDoId));
            }
            // for CU reference we are done. Because a CU always have id = 1
            if (1 == importedDoId)
            {
                doInformationInProject = new KeyValuePair<ushort, string>(1, this.GetActualProjectDriveObjectNameById(1));
                m_ImportedAndActualDriveObjectIdMap.Add(importedDoId, doInformationInProject);
                return doInformationInProject;
            }
            // get the drive object from file system
            DriveObject driveObjectInFileSystem = this.GetDriveObjectById(importedDoId);
            if (null == driveObjectInFileSystem)
            {
                // The imported id is unknown in the import data: result (0, null).
                doInformationInProject = new KeyValuePair<ushort, string>(0, null);
                m_ImportedAndActualDriveObjectIdMap.Add(importedDoId, doInformationInProject);
                return doInformationInProject;
            }

            ushort actualProjectDoId = this.GetActualProjectDriveObjectIdByName(driveObjectInFileSystem.Name);
            if (0 == actualProjectDoId)
            {
                // Known in the import but its name is missing from the project: id 0 with the
                // imported name, so the name can still be shown.
                doInformationInProject = new KeyValuePair<ushort, string>(0, this.GetDriveObjectById(importedDoId).Name);
                m_ImportedAndActualDriveObjectIdMap.Add(importedDoId, doInformationInProject);
                return doInformationInProject;
            }
            doInformationInProject = new KeyValuePair<ushort, string>(actualProjectDoId, GetActualProjectDriveObjectNameById(actualProjectDoId));
            m_ImportedAndActualDriveObjectIdMap.Add(importedDoId, doInformationInProject);
            return doInformationInProject;
        }

        #endregion
    }
}
