/*
 * Lets the grid extend a row downward by auto-fill. Only vertical insertion from the address
 * column is allowed, and it is refused when the source is a bit row. The new rows get addresses
 * stepped from the source row's address, each paired with the tag found for it by
 * AddressAndTagParser, and SimTableGrid.AutoFillRows builds the rows. Overwrite and horizontal
 * auto-fill produce nothing.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.AutoFill;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.SimTable.BrowsableGrid;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.PlcSim.SimTable.GridSupport
{
    internal class SimTableAutoFillSupport : AbstractAutoFillSupport
    {
        private readonly SimTableGrid SimTable;
        private readonly AddressAndTagParser TagParser;

        public SimTableAutoFillSupport(SimTableGrid simTable, AddressAndTagParser tagParser)
        {
            SimTable = simTable;
            TagParser = tagParser;
        }

        protected override bool OnIsVerticalAutoFillInsertAllowed(AutoFillArea sourceArea, int rowCountToBeInserted, AutoFillDirection direction)
        {
            // Only the first browsable of the source area is checked.
            IBrowsable sourceBrowsable = sourceArea.Browsables.FirstOrDefault();
            if(sourceBrowsable is BitRow)
            {
                return false;
            }

            bool isAddressColumn = sourceArea.ColumnNames.Contains("SimTable.AddressColumn");

            return isAddressColumn;
        }
        protected override bool OnIsVerticalAutoFillOverwriteAllowed(AutoFillArea sourceArea, AutoFillArea targetArea, int rowCountInMarginGrid)
        {
            return false;
        }
        protected override IEnumerable<IBrowsable> OnDoVerticalAutoFillInsert(AutoFillArea sourceArea, int rowCountToBeInserted, AutoFillDirection direction)
        {
            // A source that is not a SimTableGridRow gives an empty result.
            SimTableGridRow sourceBrowsable = sourceArea.Browsables.OfType<SimTableGridRow>().FirstOrDefault();
            if(sourceBrowsable == null)
            {
                return new IBrowsable[0];
            }
            IAddress baseAddress = sourceBrowsable.CoreObject.GetAttributes<IAddress>();
            IAddress[] addresses = GetAutoFillAddresses(baseAddress, rowCountToBeInserted);
            return SimTable.AutoFillRows(sourceBrowsable, addresses);
        }

        private IAddress[] GetAutoFillAddresses(IAddress baseAddress, int count)
        {
            // An invalid base address yields no addresses, so AutoFillRows receives an empty
            // array.
            if(!baseAddress.AddressIsValid)
            {
                return new IAddress[0];
            }

            IAddress[] addresses = new IAddress[count];
            for(int i = 0; i < addresses.Length; i++)
            {
                // Each address is copied from the base, not from the previous one, so the step is
                // multiplied by i + 1.
                ConcreteAddress address = new ConcreteAddress(baseAddress);
                long bitWidth = baseAddress.BitWidth;
                // Input and output addresses always step by whole bytes. For example, an Input bit
                // at offset 16 becomes 24 and then 32, while a 16-bit width elsewhere at offset 0
                // becomes 16 and then 32.
                if(address.Area == Area.Output || address.Area == Area.Input)
                {
                    bitWidth = 8;
                }
                address.BitOffset += bitWidth * (i + 1);

                // Offsets at or below zero are clamped to zero.
                if(address.BitOffset <= 0)
                {
                    address.BitOffset = 0;
                }

                // The tag is set to an empty string when no tag matches the stepped address.
                address.Tag = TagParser.GetTagNameByAddress(address) ?? "";
                addresses[i] = address;
            }

            return addresses;
        }

        protected override IEnumerable<IBrowsable> OnDoVerticalAutoFillOverwrite(AutoFillArea sourceArea, AutoFillArea targetArea, AutoFillDirection direction, int rowCountInMarginGrid)
        {
            return new IBrowsable[0];
        }

        protected override void OnDoHorizontalAutoFill(AutoFillArea sourceArea, AutoFillArea targetArea, AutoFillDirection direction)
        {
            return;
        }
    }
}
