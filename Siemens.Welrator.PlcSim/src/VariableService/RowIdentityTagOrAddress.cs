/*
 * Works out whether a table row is identified by a tag, by an address or as empty, and the text to
 * show for it. GetRowIdentityType picks the kind by precedence. GetIdentityString produces the
 * matching text through the tag or address converter, the raw input, or the localized empty-row
 * resource. The ICoreObject overload reads the row's IAddress attributes and then takes the same
 * path.
 */
using System;
using System.Linq.Expressions;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;

namespace Siemens.Welrator.PlcSim.VariableService
{
    [UsedImplicitly]
    public class RowIdentityTagOrAddress : IRowIdentity
    {
        private readonly AddressTypeConverter AddressConverter;
        private readonly TagTypeConverter TagTypeConverter;

        public RowIdentityTagOrAddress(TagTypeConverter tagTypeConverter, AddressTypeConverter addressConverter)
        {
            this.RegisterSingleton();
            this.TagTypeConverter = tagTypeConverter;
            this.AddressConverter = addressConverter;
        }

        public RowIdentityResult Get(ICoreObject address)
        {
            return this.Get(address.GetAttributes<IAddress>());
        }

        public RowIdentityResult Get(IAddress a)
        {
            RowIdentityType rowType = this.GetRowIdentityType(a);
            MultiLanguageString identityString = this.GetIdentityString(a, rowType);
            return new RowIdentityResult(rowType, identityString);
        }

        private MultiLanguageString GetIdentityString(IAddress address, RowIdentityType rowType)
        {
            switch (rowType)
            {
                case RowIdentityType.Tag:
                    // ConvertToString is the TypeConverter helper that calls ConvertTo with string
                    // as the destination, so this yields the tag name, with :P for peripheral
                    // access.
                    return this.TagTypeConverter.ConvertToString(address);
                case RowIdentityType.AddressValid:
                    // Goes through AddressTypeConverter, so the text follows the project's current
                    // mnemonic.
                    return this.AddressConverter.ConvertToString(address);
                case RowIdentityType.Tag2:
                    // The tag text as entered, shown when the tag isn't valid and no address input
                    // exists.
                    return address.Tag;
                case RowIdentityType.Address:
                    return address.AddressUserInput;
                case RowIdentityType.Empty:
                    return MultiLanguage.Load(() => FriendlyAddressResources.EmptyRow);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A valid, non-empty tag wins over a valid address; when neither is valid, raw address
        /// input wins over raw tag input. Example: an invalid tag Motor with invalid address input
        /// %Q9 gives Address and shows %Q9. Tag must not be null, because its Length is read.
        /// </summary>
        private RowIdentityType GetRowIdentityType(IAddress a)
        {
            if (a == null)
            {
                return RowIdentityType.Empty;
            }

            if (a.TagIsValid && a.Tag.Length > 0)
            {
                return RowIdentityType.Tag;
            }

            if (a.AddressIsValid)
            {
                return RowIdentityType.AddressValid;
            }

            bool addressUserInputEmpty = a.AddressUserInput.IsNullOrEmpty();
            bool tagUserInputEmpty = a.Tag.Length == 0;
            if (addressUserInputEmpty && tagUserInputEmpty)
            {
                return RowIdentityType.Empty;
            }

            if (!addressUserInputEmpty)
            {
                return RowIdentityType.Address;
            }

            return RowIdentityType.Tag2;
        }
    }
}
