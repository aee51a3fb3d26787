/*
 * Builds a new simulation table from tag table content received from the reader process. Create
 * first makes an empty table named after the source table in the folder returned by FolderLocator.
 * It then adds one row per usable source row, resolving each row's address through
 * AddressAndTagParser and copying it into the new row's address attributes.
 */
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Util;
using System.Collections.Generic;

namespace Siemens.Welrator.PlcSim.Application.SimTable.TiaBrowse
{
    class SimTableFactory
    {
        readonly AddressAndTagParser AddressParser;
        readonly FolderLocator Folder;

        public SimTableFactory(FolderLocator folder, AddressAndTagParser addressParser)
        {
            Folder = folder;
            AddressParser = addressParser;
        }

        /// <summary>
        /// The table has to be created first because every row is created with it as parent and
        /// uses its context.
        /// </summary>
        public void Create(string name, global::PlcSim.Pribevex.Model.TableContent t)
        {
            ICoreObject simtable = CreateTable(name);
            PopulateTable(t, simtable);
        }

        private void PopulateTable(global::PlcSim.Pribevex.Model.TableContent t, ICoreObject simtable) {
            foreach (var r in t.Rows)
            {
                IAddress addr;

                // A non-empty tag name takes precedence over the address text; a row with neither
                // is skipped, so no table row is created for it.
                if (!r.Name.IsNullOrEmpty())
                {
                    addr = AddressParser.GetAddressByTagName(r.Name);
                }
                else
                {
                    if (r.Address.IsNullOrEmpty()) { continue; }
                    addr = AddressParser.GetAddressByStringAddress(r.Address);
                }

                // Inputs are flagged as peripheral on the parsed address itself, so the flag
                // travels into the row through CopyFrom.
                if (addr.Area == Area.Input) { addr.IsPeripheral = true; }

                SimTableRow.CreateInstance(simtable.Context, simtable)
                    .GetAttributes<IAddress>()
                    .CopyFrom(addr);
            };

        }

        private ICoreObject CreateTable(string tableName)
        {
            // The initializer is keyed by attribute interface type; only ICoreAttributes.Name is
            // preset here, so the table gets the requested name at creation.
            var createParams = new CreateParams
            {
                Initializer = new Dictionary<System.Type, Dictionary<string, object>>()
            };
            var initialization = new Dictionary<string, object>
            {
                { nameof(ICoreAttributes.Name), tableName }
            };
            createParams.Initializer[typeof(ICoreAttributes)] = initialization;

            var parentFolder = Folder.GetSimTableFolder(null);
            var t = Siemens.Welrator.PlcSim.BL.ObjectModel.Model.SimTable.CreateInstance(parentFolder.Context, parentFolder, createParams);

            return t;
        }
    }
}
