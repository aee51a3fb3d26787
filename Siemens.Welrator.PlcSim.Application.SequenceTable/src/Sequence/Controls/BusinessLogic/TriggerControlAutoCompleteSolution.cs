/*
 * Carries one tag candidate for the trigger editor: a display name, the address as text and as an
 * IAddress, and the type text. It is built either from a found tag instance or from values the
 * caller has already resolved.
 */
using System.ComponentModel;

using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.VariableService;
using Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload;

using Ioc = Siemens.Welrator.PlcSim.Common.Ioc;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.BusinessLogic
{
    public class TriggerControlAutoCompleteSolution
    {
        public TriggerControlAutoCompleteSolution(TagInstance tag, string type)
        {
            Address = tag.Address.CreateIAddress();
            AddressString = AddressConverter.ConvertToString(Address);
            string tagNameFull = tag.GetFullName();
            // A tag without a full name is shown by its address string.
            Name = !string.IsNullOrEmpty(tagNameFull) ? tagNameFull : AddressString;
            Type = type;
        }

        public TriggerControlAutoCompleteSolution(string tagName, string address, string type, IAddress iaddress)
        {
            Name = tagName;
            Address = iaddress;
            AddressString = address;
            Type = type;
        }

        /// <summary>
        /// Resolved from the container on each access.
        /// </summary>
        private static TypeConverter AddressConverter => Ioc.Resolve<AddressTypeConverter>();

        public string Name { get; }

        public string AddressString { get; }

        public string Type { get; }

        public IAddress Address { get; }
    }
}
