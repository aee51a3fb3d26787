// Stand-in for the engineering platform's address service (Siemens.Automation.DomainServices, outside host): the
// mnemonic (international or German operand names, or symbols) in which addresses are shown, DLC
// "Siemens.Automation.DomainServices.AddressService"; and the domain grid object's attribute, state and tree members.
using System;
using System.Collections;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainModel;

namespace Siemens.Automation.DomainModel
{
    public enum Mnemonic { International, German, Symbolic }
}

namespace Siemens.Automation.DomainServices
{
    public partial interface IAddressService
    {
        Mnemonic CurrentMnemonic { get; }
        event EventHandler MnemonicChangedEvent;
    }

    public partial interface IDomainGridObject
    {
        long ErrorState { get; }
        bool IsReadOnly { get; }
        bool IsStructured { get; }
        bool IsStructureReadOnly { get; }
        bool IsRoot { get; }
        bool IsCategory { get; }
        IDomainGridObject ParentItem { get; }
        IDomainGridObjectCollection GetChildren(string policy, IDomainGridObjectCollectionContext domainGridContext);
        bool IsAttributeSupported(string attributeId);
        bool IsAttributeReadOnly(string attributeId);
        void SetAttribute(string attributeId, object value);
        void SetStringAttribute(string attributeId, string value);
        long GetAttributeState(string attributeId);
        void SetAttributeState(string attributeId, long state);
        Type GetAttributeType(string attributeId);
        IList GetSupportedAttributeValues(string attributeId);
        string GetTooltip(string attributeId);
        string GetCascadedTooltip(string attributeId);
        void SetTooltip(string attributeId, string tooltipText);
    }

    public partial interface IDomainGridObjectEvents
    {
        event DomainGridObjectEventHandler ObjectChangedEvent;
    }

    public partial class AddressService : ServiceDlc, IAddressService
    {
        private Mnemonic m_Mnemonic;

        public event EventHandler MnemonicChangedEvent;

        public Mnemonic CurrentMnemonic
        {
            get { return m_Mnemonic; }
            set
            {
                m_Mnemonic = value;
                MnemonicChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
