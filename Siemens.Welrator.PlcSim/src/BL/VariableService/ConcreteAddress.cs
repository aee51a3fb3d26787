using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.BL.VariableService
{
    /// <summary>
    /// Implements the Backend Address interface. It bundles the plain address (Address.cs) with additional information
    /// </summary>
    public class ConcreteAddress : IAddress
    {
        /// <summary>
        /// All location properties delegate to this object. The second constructor stores the given
        /// Address without copying, so later edits through either object show in both.
        /// </summary>
        private readonly Address Address;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConcreteAddress"/> class.
        /// </summary>
        /// <param name="address">Address instance</param>
        public ConcreteAddress(IAddress address)
        {
            // The Address must exist before CopyFrom, because CopyFrom writes through the
            // delegating properties. CopyFrom also cuts tag and input to 127 characters and clears
            // IsPeripheral for invalid sources.
            Address = new Address(address);
            IAddressExtension.CopyFrom(this, address);
        }

        /// <summary>
        /// Initializes a new instance of the ConcreteAddress class
        /// </summary>
        /// <param name="address">A backend address</param>
        /// <param name="addressInput">What user has entered as string</param>
        /// <param name="addressIsValid">A value indicating whether the address was valid</param>
        /// <param name="tag">The base tag for this address</param>
        /// <param name="tagIsValid">Indicates whether the user entered a valid tag</param>
        public ConcreteAddress(Address address, string addressInput, bool addressIsValid = true, string tag = "", bool tagIsValid = true)
        {
            // Validity and user input are kept on this object; the wrapped Address keeps its own
            // values of those properties unchanged.
            Address = address;
            Tag = tag;
            TagIsValid = tagIsValid;
            AddressUserInput = addressInput;
            AddressIsValid = addressIsValid;
        }

        /// <summary>
        /// Convert an Address instance to an Iaddress instance.
        /// </summary>
        /// <param name="address">The address instance.</param>
        /// <returns>IAddress instance or null if not proper instance is provided.</returns>
        public static IAddress ToIAddress(Address address)
        {
            // Null in gives null out.
            if (address == null)
            {
                return null;
            }

            // Only the location is copied into a fresh Address. The result is marked valid with an
            // empty tag and empty input whatever the source's AddressIsValid was.
            return new ConcreteAddress(
                new Address(address.Area, address.BitOffset, address.BitWidth, address.IsPeripheral, address.DataBlockNumber, address.DataBlockArea),
                string.Empty,
                true,
                string.Empty,
                true);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a valid address or a dummy address.
        /// </summary>
        public bool AddressIsValid { get; set; }

        /// <summary>
        /// Gets or sets gets what the user has entered. This is either a valid address (because AddressIsValid is true)
        /// or the fallback that the user wants to see
        /// </summary>
        public string AddressUserInput { get; set; }

        /// <summary>Resets an object to its default values.</summary>
        public void ResetToDefaultValues()
        {
            // not used
        }

        /// <summary>
        /// Gets the core object of the attribute set.
        /// </summary>
        public ICoreObject CoreObject => null;

        /// <summary>
        /// Gets or sets a value indicating which area it is
        /// </summary>
        public Area Area
        {
            get => Address.Area;
            set => Address.Area = value;
        }

        /// <summary>
        /// Gets or sets bit offset within this Area
        /// </summary>
        public long BitOffset
        {
            get => Address.BitOffset;
            set => Address.BitOffset = value;
        }

        /// <summary>
        /// Gets or sets at which width this area spans. E.g. a whole timer coded with a value of 0 consumes 2 bytes (16 bit)
        /// </summary>
        public long BitWidth
        {
            get => Address.BitWidth;
            set => Address.BitWidth = value;
        }

        /// <summary>
        /// Gets or sets datablock section of the area. This is only valid, if the Area property is Area.DataBlock.
        /// The data block header is a part of every DB layout which represents the data before and after actual values in the Data Block
        /// </summary>
        public DataBlockArea DataBlockArea
        {
            get => Address.DataBlockArea;
            set => Address.DataBlockArea = value;
        }

        /// <summary>
        /// Gets or sets datablock number of the area. This is only valid, if the Area property is Area.DataBlock
        /// In this is a 0 or a negative number, the user has not chosen a datablock
        /// </summary>
        public long DataBlockNumber
        {
            // The string parser stores -1 here when the input names no data block.
            get => Address.DataBlockNumber;
            set => Address.DataBlockNumber = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the peripheral area should be
        /// accessed via LD(P) / T(P) instead of L / T  (or for byte alias EB/AB instead of E/A).
        /// </summary>
        public bool IsPeripheral
        {
            get => Address.IsPeripheral;
            set => Address.IsPeripheral = value;
        }

        /// <summary>
        /// Gets or sets the name of the tag the user has written. Is used to determine the validation state of the gui
        /// </summary>
        public string Tag { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether TagIsValid
        /// </summary>
        public bool TagIsValid { get; set; }
    }
}
