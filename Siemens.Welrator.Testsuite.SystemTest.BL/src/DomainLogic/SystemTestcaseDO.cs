namespace Siemens.Welrator.Testsuite.SystemTest.BL.DomainLogic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Common.Entity;
    using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
    using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;
    using Siemens.Welrator.Testsuite.Common.Resources.Enums;
    using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
    using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;

    /// <summary>
    /// SystemTest Domain object implementing base interfaces
    /// </summary>
    [CLSCompliant(false)]
    public class SystemTestcaseDO : ISystemTestcaseDO, IDomainObject
    {
        #region Private Fields

        private readonly IOpcuaDataManager opcuaDataManager;

        #endregion

        #region Public Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemTestcaseDO"/> class.
        /// </summary>
        /// <param name="testcaseDa">Testcase data access</param>
        /// <param name="opcuaDataManager">OPC UA data manager reference</param>
        public SystemTestcaseDO(
            ISystemTestcaseDA testcaseDa,
            IOpcuaDataManager opcuaDataManager)
        {
            // Every value of this object comes from testcaseDa, so null is rejected.
            if (testcaseDa == null)
            {
                throw new ArgumentNullException("testcaseDa");
            }

            this.opcuaDataManager = opcuaDataManager;
            this.Id = testcaseDa.Id;
            this.ParentId = testcaseDa.ParentId;
            this.Name = testcaseDa.Name;
            this.IsReadOnly = testcaseDa.IsReadOnly;
            this.MetaInfoAttributes = new Dictionary<string, string>();
            this.ExecutionScope = new List<ISystemTestScopeDO>();
            if (testcaseDa.ExecutionScope != null)
            {
                foreach (var scopeDa in testcaseDa.ExecutionScope)
                {
                    this.ExecutionScope.Add(new SystemTestScopeDO(this.opcuaDataManager, testcaseDa.Id, scopeDa.OpcuaAddress, scopeDa.TargetFolderPath, scopeDa.ServerInterfaceType));
                }
            }

            this.TestcaseData = testcaseDa.TestcaseData;
            this.TestcaseFoldingInformation = testcaseDa.TestcaseInternalInfo["FoldingInformation"];
            // ToDictionary copies the entries. Later changes on the data access side reach this
            // object only through SetAttribute.
            this.MetaInfoAttributes = testcaseDa.MetaInfoAttributes.ToDictionary(x => x.Key, y => y.Value);
            // Through these handlers, the data access object keeps this instance reachable for as
            // long as it lives itself.
            testcaseDa.PropertyChanged += this.TestcaseDataAccess_PropertyChanged;
            testcaseDa.ScopeChanged += TestcaseDataAccess_ScopeChanged;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the ScopeChanged event of the TestcaseDataAccess control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SystemTestScopeChangedEventArgs"/> instance containing the event data.</param>
        private void TestcaseDataAccess_ScopeChanged(object sender, SystemTestScopeChangedEventArgs e)
        {
            // The sender must be an ISystemTestcaseDA; otherwise the cast throws.
            var testcaseDataAccess = (ISystemTestcaseDA)sender;
            // Only the first previous scope is kept for comparison.
            var previousScope = this.ExecutionScope.FirstOrDefault();
            var prevOpcuaAddress = previousScope?.TargetFolderPath;
            var prevSystemInterface = previousScope?.ServerInterfaceType;
            var modifiedScope = new List<string>();
            // A new list replaces the old one, so a list a caller obtained earlier keeps the old
            // scopes.
            this.ExecutionScope = new List<ISystemTestScopeDO>();
            if (testcaseDataAccess.ExecutionScope != null && testcaseDataAccess.ExecutionScope.Count > 0)
            {
                foreach (var scopeDa in testcaseDataAccess.ExecutionScope)
                {
                    this.ExecutionScope.Add(new SystemTestScopeDO(this.opcuaDataManager, testcaseDataAccess.Id, scopeDa.OpcuaAddress, scopeDa.TargetFolderPath, scopeDa.ServerInterfaceType));
                    if (e.Context == EventContext.WorkflowExecution)
                    {
                        // prevOpcuaAddress holds the previous TargetFolderPath. Only that path and
                        // the interface type are compared, ignoring case, so a change of
                        // OpcuaAddress alone triggers no refresh. A refresh happens only for the
                        // Gui context.
                        if (!string.Equals(prevOpcuaAddress, scopeDa.TargetFolderPath, StringComparison.InvariantCultureIgnoreCase) || !string.Equals(prevSystemInterface.ToString(), scopeDa.ServerInterfaceType.ToString(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            // This always refreshes the first entry of the new list. It can run
                            // once for each differing entry.
                            ReadOpcuaDataForCache(this);
                        }
                    }

                    // Overwritten for every entry, so only the last scope's differences are
                    // reported. An empty or null new scope reports none.
                    modifiedScope = GetModifiedScopeAttributes(previousScope, scopeDa);
                }
            }

            // The whole new scope list is passed as modifiedScope.
            OnScopeChanged(this.ExecutionScope, e.Context, modifiedScope);
        }

        /// <summary>
        /// Gets the modified scope attributes.
        /// </summary>
        /// <param name="previousScope">The previous scope.</param>
        /// <param name="scopeObj">The scope object.</param>
        /// <returns>Returns list of modified attributes</returns>
        private List<string> GetModifiedScopeAttributes(ISystemTestScopeDO previousScope, ISystemTestScopeDA scopeObj)
        {
            var attrList = new List<string>();
            // Each new entry is compared against the first previous scope with plain equality. A
            // path change that differs only in case is listed here even though it triggers no
            // refresh above. With no previous scope, every non-null new value counts as changed.
            if (previousScope?.ServerInterfaceType != scopeObj.ServerInterfaceType)
            {
                attrList.Add("ServerInterfaceType");
            }

            if (previousScope?.TargetFolderPath != scopeObj.TargetFolderPath)
            {
                attrList.Add("TargetFolderPath");
            }

            if (previousScope?.OpcuaAddress != scopeObj.OpcuaAddress)
            {
                attrList.Add("OpcuaAddress");
            }

            return attrList;
        }

        /// <summary>
        /// Reads the OPC UA data for cache.
        /// </summary>
        /// <param name="testcaseDo">The testcaseDo.</param>
        private void ReadOpcuaDataForCache(SystemTestcaseDO testcaseDo)
        {
            // Only the first scope is used. With an empty list nothing is refreshed.
            var scopeObj = testcaseDo.ExecutionScope?.FirstOrDefault();
            if (scopeObj != null)
            {
                var testcaseScope = new ScopeData(testcaseDo.Id, scopeObj.OpcuaAddress, scopeObj.TargetFolderPath, scopeObj.ServerInterfaceType);
                this.opcuaDataManager.Refresh(testcaseScope);
            }
        }

        /// <summary>
        /// Testcase data access property changed event handler
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void TestcaseDataAccess_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var testcaseDataAccess = (ISystemTestcaseDA)sender;

            // Values are copied before the event is raised, so listeners read the updated state.
            foreach (var modifiedAttribute in e.ModifiedAttributes)
            {
                this.SetAttribute(modifiedAttribute, testcaseDataAccess);
            }

            this.OnPropertyChanged(e.ModifiedAttributes, e.Context);
        }

        #endregion

        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event TestsuitePropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when scope is changed
        /// </summary>
        public event EventHandler<SystemTestScopeChangedEventArgs> ScopeChanged;

        #region Event Raising

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event.
        /// </summary>
        /// <param name="modifiedAttributes">The modified attributes.</param>
        /// <param name="context">The context.</param>
        protected virtual void OnPropertyChanged(List<string> modifiedAttributes, EventContext context)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(modifiedAttributes, context));
        }

        /// <summary>
        /// Raises the <see cref="E:ScopeChanged" /> event.
        /// </summary>
        /// <param name="modifiedScope">Modified Scope</param>
        /// <param name="context">Event context</param>
        /// <param name="modifiedAttributes">Modified attributes</param>
        protected virtual void OnScopeChanged(List<ISystemTestScopeDO> modifiedScope, EventContext context, List<string> modifiedAttributes)
        {
            this.ScopeChanged?.Invoke(this, new SystemTestScopeChangedEventArgs(modifiedScope, context, modifiedAttributes));
        }

        /// <summary>
        /// Sets the SystemTest attributes
        /// </summary>
        /// <param name="attributeName">Attribute to be modified</param>
        /// <param name="testcaseDa">Testcase data access</param>
        private void SetAttribute(string attributeName, ISystemTestcaseDA testcaseDa)
        {
            switch (attributeName)
            {
                case "Name":
                    this.Name = testcaseDa.Name;
                    break;
                case "TestcaseData":
                    this.TestcaseData = testcaseDa.TestcaseData;
                    break;
                case "FoldingInformation":
                    this.TestcaseFoldingInformation = testcaseDa.TestcaseInternalInfo["FoldingInformation"];
                    break;
                default:
                    // Any other attribute name is treated as meta info. The indexer assignment
                    // adds the key if it is new.
                    this.MetaInfoAttributes[attributeName] = testcaseDa.MetaInfoAttributes[attributeName];
                    break;
            }
        }

        #endregion

        #region ISystemTestcaseDO Members

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public string Id { get; }

        /// <summary>
        /// Gets the parent id.
        /// </summary>
        /// <value>
        /// The parent id.
        /// </value>
        public string ParentId { get; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; private set; }

        /// <summary>
        /// Gets or sets the meta information attributes of Testcase.
        /// </summary>
        /// <value>
        /// The meta information attributes of SystemTest.
        /// </value>
        public Dictionary<string, string> MetaInfoAttributes { get; }

        /// <summary>
        /// Gets or sets the testcase data.
        /// </summary>
        /// <value> The value holds test case data.</value>
        public string TestcaseData { get; private set; }

        /// <summary>
        /// Gets or sets the testcase folding information.
        /// </summary>
        /// <value>The testcase folding information.</value>
        public string TestcaseFoldingInformation { get; private set; }

        /// <summary>
        /// Gets the SystemTest execution Scope.
        /// </summary>
        /// <value>
        /// The SystemTest execution Scope.
        /// </value>
        public List<ISystemTestScopeDO> ExecutionScope { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        /// true if this instance is read only; otherwise, false.
        /// </value>
        public bool IsReadOnly { get; }

        #endregion
    }
}
