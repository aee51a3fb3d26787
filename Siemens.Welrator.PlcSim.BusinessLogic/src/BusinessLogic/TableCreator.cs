/*
 * Creates sim table, sequence and event table objects. Each goes into the folder the locator
 * returns for its kind and gets a default name from resources. GetTableArgs builds the creation
 * parameters: it normalizes the name to end in "_1", sets it as the Name attribute, and makes the
 * object transient exactly when its parent folder is. CreateDefaultTables creates one of each, in
 * the order sim table, sequence, event table.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Resources;
using Siemens.Welrator.PlcSim.Common.Util;

namespace Siemens.Welrator.PlcSim.BusinessLogic
{
    public class TableCreator
    {
        private readonly FolderLocator Locator;

        //---------------------------------------------------------------------

        public TableCreator(FolderLocator locator)
        {
            Locator = locator;
        }

        //---------------------------------------------------------------------

        public ICoreObject CreateSequence()
        {
            var parentFolder = Locator.GetSequenceFolder();
            var args = GetTableArgs(parentFolder, OMResources.SequenceTableDefaultName);
            return BL.ObjectModel.Model.Sequence.CreateInstance(parentFolder.Context, parentFolder, args);
        }

        public void CreateDefaultTables()
        {
            CreateSimTable();
            CreateSequence();
            CreateEventTable();
        }

        public ICoreObject CreateSimTable()
        {
            var parentFolder = Locator.GetSimTableFolder();
            var args = GetTableArgs(parentFolder, OMResources.SimTableDefaultName);
            return BL.ObjectModel.Model.SimTable.CreateInstance(parentFolder.Context, parentFolder, args);
        }

        public ICoreObject CreateEventTable()
        {
            var parentFolder = Locator.GetEventTableFolder();
            var args = GetTableArgs(parentFolder, OMResources.EventTableDefaultName);
            return EventTable.CreateInstance(parentFolder.Context, parentFolder, args);
        }

        //---------------------------------------------------------------------

        private static CreateParams GetTableArgs(ICoreObject folder, String name)
        {
            // The order matters. "Table 1" first becomes "Table_1", which InitializeNumbering
            // leaves unchanged; in the reverse order it would become "Table 1_1" and then
            // "Table_1_1".
            name = TemporaryResourceFixup(name);
            name = InitializeNumbering(name);

            Dictionary<String, object> values = new Dictionary<String, object>
            {
                { "Name", name }
            };

            // The Name value is keyed under the ICoreAttributes interface type, which the object
            // frame uses to initialize the new object.
            Dictionary<Type, Dictionary<string, object>> attributes = new Dictionary<Type, Dictionary<string, object>>
            {
                { typeof(Automation.ObjectFrame.ICoreAttributes), values }
            };

            return new Automation.ObjectFrame.CreateParams
            {
                Initializer = attributes,
                Transient = folder.IsTransient
            };
        }

        /// <summary>Adds the number ending to the default name</summary>
        private static String InitializeNumbering(String name)
        {
            // For example, "Table" becomes "Table_1", while "Table_1" is returned unchanged.
            return name.EndsWith("_1") ? name : name + "_1";
        }

        /// <summary>Replace space with underscore</summary>
        private static String TemporaryResourceFixup(String objectName)
        {
            // Every occurrence of " 1" is replaced, not only the last one; for example, "Table 10"
            // becomes "Table_10".
            return objectName.Replace(" 1", "_1");
        }
    }
}
