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

// Stand-in for the platform's lifelist service (DLC "Siemens.Automation.DomainServices.LifelistService"): this machine
// has no interface cards, so no node is accessible.
namespace Siemens.Automation.DomainServices
{
    using System.Collections.Generic;
    using Siemens.Automation.Basics;
    using Siemens.Automation.ObjectFrame;

    public class StandardLifelistService : ILifelistService, IDlc
    {
        public ICoreObjectCollection GetLocalInterfaceCards(bool refresh) => new CoreObjectCollection();
        public ICoreObjectCollection GetBoardConfigurations(ICoreObject interfaceCard) => new CoreObjectCollection();
        public void SetActiveConfiguration(ICoreObject interfaceCard, ICoreObject boardConfiguration) { }
        public ICoreObject GetActiveConfiguration(ICoreObject interfaceCard) => null;
        public IAsyncResult BeginGetAccessibleNodes(ICoreObject boardConfiguration, AsyncCallback callback, object state, bool refresh)
        {
            var done = System.Threading.Tasks.Task.FromResult<object>(null);
            callback?.Invoke(done);
            return done;
        }
        public List<ICoreObject> GetLifelistResult(ICoreObject interfaceCard, bool refresh) => new List<ICoreObject>();
        public global::Siemens.Automation.OnlineAccess.OnlineInterface.IOamNode GetOamNode(ICoreObject lifelistNode) => null;

        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName => GetType().FullName;
        public PreDetachResults CanUnload => PreDetachResults.CanUnload;
        public bool Attach(IWorkingContext workingContext) { WorkingContext = workingContext; return true; }
        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { }
        public IDlc Clone(IWorkingContext workingContext) => null;
    }
}

// Stand-in for the domain grid's selection (Siemens.Automation.DomainServices.DomainGrid, outside host): the rows the
// user selected, as a local selection provider of the grid.
namespace Siemens.Automation.DomainServices.DomainGrid
{
    public partial class DomainGrid
    {
        private global::Siemens.Automation.CommonServices.LocalSelectionProvider m_LocalSelection;

        public global::Siemens.Automation.CommonServices.LocalSelectionProvider LocalSelection
            => m_LocalSelection ?? (m_LocalSelection = new global::Siemens.Automation.CommonServices.LocalSelectionProvider());
    }
}
