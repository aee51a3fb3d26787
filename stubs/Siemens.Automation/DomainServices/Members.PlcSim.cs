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

    public partial interface IDomainGridObjectCollectionEvents
    {
        event DomainGridObjectCollectionEventHandler ObjectAddedToCollectionEvent;
        event DomainGridObjectCollectionEventHandler ObjectRemovedFromCollectionEvent;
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

// Stand-in for the domain grid engine's configuration and rows (Siemens.Automation.DomainServices.DomainGrid, outside
// host): the configuration file (in the platform's meta folder; its path written as on Windows) names the business logic
// of the context object that is the grid's root collection, and the grid's columns (attribute ids):
//     <DomainGrid rootCollection="<business-logic id>"> <Column id="<attribute id>" /> ... </DomainGrid>
// The grid loads the root collection's rows by its ExecuteQuery (again when its data is refreshed) and shows the rows it holds, rebuilt as the collection
// adds and removes them. A configuration file that isn't there (other add-ins ship none) configures an empty grid.
namespace Siemens.Automation.DomainServices.DomainGrid
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using Siemens.Automation.ObjectFrame.BusinessLogic;
    using Siemens.Automation.UI.Controls.Grid;

    public partial class DomainGrid
    {
        private XElement m_Configuration;

        /// <summary>The grid's rows: the collection its configuration names, once loaded.</summary>
        public IDomainGridObjectCollection RootCollection { get; private set; }

        private bool Configure(string configurationFile)
        {
            string file = configurationFile.Replace('\\', Path.DirectorySeparatorChar);
            m_Configuration = File.Exists(file) ? XDocument.Load(file).Root : null;
            return m_Configuration == null || m_Configuration.Attribute("rootCollection") != null;
        }

        private void LoadRows()
        {
            if (m_Configuration == null || m_Grid == null || RootCollection != null || !(ContextObject is IBusinessLogicConnector connector))
            {
                return;
            }
            RootCollection = (IDomainGridObjectCollection)connector.GetBusinessLogic((string)m_Configuration.Attribute("rootCollection"));
            if (RootCollection is IDomainGridObjectCollectionEvents events)
            {
                events.ObjectAddedToCollectionEvent += (sender, e) => m_Grid?.Rebuild();
                events.ObjectRemovedFromCollectionEvent += (sender, e) => m_Grid?.Rebuild();
            }
            RootCollection.ExecuteQuery();
            var rows = new RootRows(RootCollection);
            foreach (string column in m_Configuration.Elements("Column").Select(c => (string)c.Attribute("id")))
            {
                rows.AddColumn(column, column, null);
            }
            m_Grid.GridData = rows;
        }

        // A refresh of the grid's data loads the root collection's rows again.
        private void ReloadRows()
        {
            RootCollection?.ExecuteQuery();
            m_Grid?.Rebuild();
        }

        // The grid's view of the root collection: its rows as they are.
        private sealed class RootRows : ViewData
        {
            private readonly IDomainGridObjectCollection m_Rows;

            public RootRows(IDomainGridObjectCollection rows) { m_Rows = rows; }

            public override int GetRowCount() => m_Rows.Count;
            public override object RowFromIndex(int index) => index >= 0 && index < m_Rows.Count ? m_Rows[index] : null;
            public override int IndexFromRow(object rowIdentifier) => rowIdentifier is IDomainGridObject row ? m_Rows.IndexOf(row) : -1;
        }
    }
}
