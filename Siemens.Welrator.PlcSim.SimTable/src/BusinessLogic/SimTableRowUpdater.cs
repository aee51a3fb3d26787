/*
 * Keeps sim table rows in step with their addresses and the tag list. UpdateAddress, called by the
 * row hooks and for each row after tag changes, splits an 8-bit address into eight child rows
 * linked as "Rows". Each child gets a one-bit address and the tag found for it, and the children
 * are removed when the width is no longer 8. After Activate, each TagsUpdated event is moved onto
 * the synchronizer's thread. If a project is open, every SimTableRow is then revalidated and its
 * bit rows are rebuilt.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.VariableService.Tags;
using Siemens.Automation.ObjectFrame.Extensions;
using Siemens.Welrator.PlcSim.BL.ObjectModel;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Welrator.PlcSim.SimTable.DomainGrid;

namespace Siemens.Welrator.PlcSim.SimTable.BusinessLogic
{
    public class SimTableRowUpdater
    {
        private readonly CurrentProject Project;
        private readonly RowUpdateUtility RowUpdateUtility;
        private readonly TagService TagService;
        private readonly ObjectFrameTransaction Transaction;
        private readonly ISynchronizeInvoke Sync;

        public SimTableRowUpdater(TagService tagService, CurrentProject project, RowUpdateUtility rowUpdateUtility, ObjectFrameTransaction transaction, ISynchronizeInvoke sync)
        {
            TagService = tagService;
            Project = project;
            RowUpdateUtility = rowUpdateUtility;
            Transaction = transaction;
            Sync = sync;
            this.RegisterSingleton();
        }

        public void Activate()
        {
            // Unsubscribing first keeps repeated Activate calls from attaching the handler twice.
            TagService.TagsUpdated -= OnTagServiceUpdated;
            TagService.TagsUpdated += OnTagServiceUpdated;
        }

        public void UpdateAddress(ICoreObject row)
        {
            // Runs inside the row's transaction so that deleting, creating and readdressing child
            // rows happen as one change.
            row.InTransaction(() =>
            {
                //// Update 8-Bit-Rows
                UpdateBitRows(row);
            });
        }

        void UpdateBitRows(ICoreObject coreObject)
        {
            using (var bitRows = coreObject.GetLinkedObjects("Rows"))
            {
                var attributes = coreObject.GetAttributeSet<IAddress>();
                // Expansion is judged by counts only: a width of 8 asks for bit rows, and exactly
                // eight linked rows count as already expanded.
                bool convert = attributes.BitWidth == 8;

                var isExpanded = bitRows.Cast<ICoreObject>().ToList();
                bool containsBitConvertedAddresses = isExpanded.Count == 8;

                //// remove wrong bit converted rows
                if (containsBitConvertedAddresses && !convert)
                {
                    // The parent no longer has an 8-bit width, so its eight bit rows are deleted.
                    foreach (var item in isExpanded)
                        item.Delete();

                }

                //// divide to 8 rows
                if (convert && !containsBitConvertedAddresses)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        var row = ExpandedRow.CreateInstance(coreObject.Context);
                        coreObject.AddLink("Rows", row);
                        isExpanded.Add(row);
                    }
                }

                //// 8-Bit Row interpreted as AT-Address
                if (convert)
                {
                    //// set correct parameter
                    var address = new ConcreteAddress(attributes)
                    {
                        BitWidth = 1,
                        TagIsValid = true
                    };

                    //// get Tag dependent on AT-address-value
                    AddressAndTagParser booleanAddressHandler = Ioc.Resolve<AddressAndTagParser>();
                    // The address starts as a copy of the parent's with width 1, and BitOffset
                    // advances once per child. A parent at offset 0 therefore gives children at
                    // offsets 0 to 7.
                    foreach (var item in isExpanded)
                    {
                        // A bit without a matching tag gets an empty tag name.
                        address.Tag = booleanAddressHandler.GetTagNameByAddress(address) ?? "";
                        // A fresh copy is stored because the same address object keeps changing
                        // inside the loop.
                        item.GetAttributes<IAddress>().CopyFrom(new ConcreteAddress(address));
                        address.BitOffset++;
                    }
                }
            }
        }

        private void OnTagServiceUpdated()
        {
            // Tag updates can arrive on another thread. The handler re-posts itself to the
            // synchronizer and returns, and the repeated call does the work.
            if (Sync.InvokeRequired)
            {
                Sync.BeginInvoke(new Action(OnTagServiceUpdated), null);
                return;
            }

            if (!Project.HasProject)
            {
                return;
            }
            Transaction.BreakUndo(UpdateRows, " ");
        }

        private void UpdateRows()
        {
            const string assemblyForQuery = "Siemens.Automation.ObjectFrame.CoreContext";

            var context = Project.GetDlcFromProjectContext<ICoreContext>(assemblyForQuery);


            var query = "USING Siemens.Welrator.PlcSim.BL.ObjectModel.Model SELECT row.OBJECTS FROM SimTableRow row";

            IQueryExpression checkForModificationQuery = context.CreateQuery(query);
            using (var simTableGridRowCollection = context.GetCoreObjectCollection(checkForModificationQuery))
            {
                foreach (ICoreObject tableRow in simTableGridRowCollection)
                {
                    // The address is revalidated and its tag pushed to the row's grid logic before
                    // the bit rows are rebuilt from it.
                    UpdateAddressAndValidate(tableRow);
                    UpdateAddress(tableRow);
                }
            }
        }

        private void UpdateAddressAndValidate(ICoreObject row)
        {
            IAddress address = row.GetAttributes<IAddress>();
            IAddress newAddress = RowUpdateUtility.GetNewAddressWithValidation(address);
            // A row may lack either business logic object, and the null-conditional calls skip
            // whichever is absent.
            SimTableGridRow.GetBl(row)?.UpdateTag(newAddress);
            SimTableGridBitRow.GetBl(row)?.UpdateTag(newAddress);
        }
    }
}
