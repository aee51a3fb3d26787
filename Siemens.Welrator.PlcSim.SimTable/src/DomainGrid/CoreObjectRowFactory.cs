/*
 * Builds simulation-table rows as core objects under an owner through the injected CreateRow
 * delegate, starting from a tag name, an address string or a parsed address. A tag name is parsed
 * first: a valid tag leads to an address-backed row, and anything else leads to a row that keeps
 * the raw text and is flagged invalid. Each row is created inside the owner's transaction.
 */
using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.SimTable.Adapters;
using Siemens.Welrator.PlcSim.VariableService;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.PlcSim.SimTable.DomainGrid
{
	public class CoreObjectRowFactory
	{
		private readonly Func<ICoreContext, ICoreObject, ICoreObject> CreateRow;

		public CoreObjectRowFactory(Func<ICoreContext, ICoreObject, ICoreObject> createRow)
		{
			CreateRow = createRow;
		}

		public ICoreObject CreateFromTagName(ICoreObject owner, string tagName)
		{
			var tagTypeConverter = Ioc.Resolve<TagTypeConverter>();
			var address = (IAddress)tagTypeConverter.ConvertFrom(tagName);
			// A null parse result and a parsed address whose TagIsValid is false both take the
			// invalid-tag path.
			return address != null && address.TagIsValid ? CreateFromAddress(owner, address) : CreateFromInvalidTag(owner, tagName);
		}

		public ICoreObject CreateFromAddressString(ICoreObject owner, string addressString)
		{
			var addressTypeConverter = Ioc.Resolve<AddressTypeConverter>();
			var address = (IAddress)addressTypeConverter.ConvertFromString(addressString);
			return CreateFromAddress(owner, address);
		}

		private ICoreObject CreateFromInvalidTag(ICoreObject owner, string tagName)
		{
			ICoreObject row = null;
			owner.InTransaction((() =>
			{
				row = CreateRow(owner.Context, owner);
				IAddress address = row.GetAttributes<IAddress>();
				// Keeps at most 127 characters, so a 200-character name is cut to its first 127.
				address.Tag = tagName.Length <= 127 ? tagName : tagName.Remove(127);
				address.TagIsValid = false;
				address.AddressUserInput = "";
				address.AddressIsValid = false;
			}));
			return row;
		}

		public ICoreObject CreateFromAddress(ICoreObject owner, IAddress address)
		{
			if (address == null)
			{
				return null;
			}

			ICoreObject row = null;
			owner.InTransaction((() =>
			{
				row = CreateRow.Invoke(owner.Context, owner);
			}));

			// This runs after the first transaction so the row already exists, and the address is
			// applied through AddressAdapter instead of being written onto the attributes
			// directly.
			row.InTransaction((() =>
			{
				AddressAdapter addressAdapter = AddressAdapter.GetBl(row);
				addressAdapter.PropertyValue = address;
			}));
			return row;
		}
	}
}
