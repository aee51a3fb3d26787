// Stand-in for the engineering platform's Siemens.Automation.DomainServices (outside host): grid row and collection
// contracts, online and lifelist services, tags, the password holder and the AES-GCM provider (BouncyCastle's GCM).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.DomainServices
{
    public partial interface IDomainGridObject
    {
        object Id { get; }
        bool IsEmptyRow { get; }
        object GetAttribute(string attributeId);
        string GetStringAttribute(string attributeId);
        void Delete();
    }

    public partial interface IDomainGridObjectEvents
    {
        event DomainGridObjectEventHandler ObjectDeletedEvent;
    }

    public partial interface IDomainGridObjectAutoFill
    {
        void FillAttributes(IDomainGridObject sourceForAttributeValues, int repetitionCount, IList<string> attributeIds);
        bool IsAutoFillAllowed(IList<IDomainGridObject> sourceObjects, IList<IDomainGridObject> targetObjects, IList<string> attributeIds, int rowCountMarginGrid, bool insertMode);
    }

    public partial interface IDomainGridObjectCollection
    {
        new IDomainGridObject this[int index] { get; }
        object SortCondition { get; set; }
        bool Contains(IDomainGridObject value);
        void CopyTo(IDomainGridObject[] array, int index);
        IDomainGridObject CreateNewItem(int index);
        IDomainGridObject CreateNewItem(int index, string attributeId, object value);
        void ExecuteQuery();
        int FindDeep(object value);
        Type GetAttributeType4NewItem(int index, string attributeId);
        IList GetSupportedAttributeValues4NewItem(int index, string attributeId);
        int IndexOf(IDomainGridObject value);
        bool IsAttributeReadOnly4NewItem(int index, string attributeId);
        bool IsAttributeSupported4NewItem(int index, string attributeId);
        IDomainGridObject Lookup(object id);
        void Remove(IDomainGridObject value);
    }

    public partial interface IDomainGridObjectCollectionContext
    {
        object AssociatedDomainGrid { get; }
    }

    public partial class DomainGridObjectEventArgs
    {
        public DomainGridObjectEventArgs(IDomainGridObject obj) : this(obj, null, false) { }
        public DomainGridObjectEventArgs(IDomainGridObject obj, StringCollection attributes) : this(obj, attributes, false) { }

        public DomainGridObjectEventArgs(IDomainGridObject obj, StringCollection attributes, bool lockUpdate)
        {
            Object = obj;
            Attributes = attributes;
            LockUpdate = lockUpdate;
        }

        public IDomainGridObject Object { get; }
        public StringCollection Attributes { get; }
        public bool LockUpdate { get; }
    }

    public partial class DomainGridObjectCollectionEventArgs
    {
        public DomainGridObjectCollectionEventArgs(int index) : this(index, false) { }

        public DomainGridObjectCollectionEventArgs(int index, bool lockUpdate)
        {
            Index = index;
            LockUpdate = lockUpdate;
        }

        public int Index { get; }
        public bool LockUpdate { get; }
    }

    public partial interface IOnlineNotification
    {
        OnlineUpdatePriority GetUpdatePriority(ICoreObject target);
        void GoingOnline(ICoreObjectCollection targetList);
        void GoneOnline(ICoreObject target);
        bool CanGoOffline(ICoreObject target);
        void GoingOffline(ICoreObjectCollection targetList);
    }

    public partial interface IOnlineService
    {
        bool IsOnline { get; }
        ICoreObject FindOnlineObject(ICoreObject offlineObject);
        ICoreObject FindOnlineTarget(ICoreObject offlineTarget);
        ICoreObject FindOfflineObject(ICoreObject onlineObject);
        TargetOnlineState GetOnlineState(ICoreObject target);
        void RegisterForOnline(IOnlineNotification notification);
        void UnregisterForOnline(IOnlineNotification notification);
    }

    public partial interface ILifelistService
    {
        ICoreObjectCollection GetLocalInterfaceCards(bool refresh);
        ICoreObjectCollection GetBoardConfigurations(ICoreObject interfaceCard);
        void SetActiveConfiguration(ICoreObject interfaceCard, ICoreObject boardConfiguration);
        ICoreObject GetActiveConfiguration(ICoreObject interfaceCard);
        IAsyncResult BeginGetAccessibleNodes(ICoreObject boardConfiguration, AsyncCallback callback, object state, bool refresh);
        List<ICoreObject> GetLifelistResult(ICoreObject interfaceCard, bool refresh);
        global::Siemens.Automation.OnlineAccess.OnlineInterface.IOamNode GetOamNode(ICoreObject lifelistNode);
    }

    public partial interface IBLDataType
    {
        string Name { get; }
        ICoreObject CoreObject { get; }
    }

    public partial interface IBLTag : IServiceProvider
    {
        object Id { get; }
        string Name { get; }
        bool IsReadOnly { get; }
        IBLDataType DataType { get; }
        string DataTypeName { get; }
        string Comment { get; }
        string LogicalAddress { get; }
        long ErrorState { get; }
        bool HmiVisible { get; }
        bool HmiStructureTypeRelevant { get; }
        ICoreObject TagTable { get; }
        object GetAttribute(string attributeName);
    }

    public partial interface IStructureItem
    {
        object DataType { get; }
    }

    public partial interface IUserDefinedDataType
    {
        bool IsUserDefinedType { get; }
    }

    public partial class SecurePassword
    {
        private readonly SecureString m_Secret;

        private SecurePassword(SecureString secret) { m_Secret = secret; }

        public static SecurePassword Create(string plain)
        {
            var secret = new SecureString();
            foreach (char c in plain ?? string.Empty)
            {
                secret.AppendChar(c);
            }
            secret.MakeReadOnly();
            return new SecurePassword(secret);
        }

        public string GetPlain()
        {
            IntPtr text = Marshal.SecureStringToGlobalAllocUnicode(m_Secret);
            try
            {
                return Marshal.PtrToStringUni(text);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(text);
            }
        }

        public void Dispose() => m_Secret.Dispose();
    }

    // AES-GCM through BouncyCastle's GcmBlockCipher: a 256-bit key, a 128-bit tag kept apart from the cipher text.
    public partial class AesGcmOpenSSLCryptoServiceProvider
    {
        private const int TagLength = 16;
        private readonly int m_KeyBytes;

        public AesGcmOpenSSLCryptoServiceProvider(AesGcmKeySizes keySize)
        {
            m_KeyBytes = 32;
        }

        public int Encrypt(byte[] plain, byte[] associatedData, byte[] key, byte[] iv, ref byte[] cipher, ref byte[] tag)
        {
            byte[] output = Run(true, key, iv, associatedData, plain);
            cipher = output.Take(output.Length - TagLength).ToArray();
            tag = output.Skip(output.Length - TagLength).ToArray();
            return cipher.Length;
        }

        public int Decrypt(byte[] cipher, byte[] associatedData, byte[] tag, byte[] key, byte[] iv, ref byte[] plain)
        {
            try
            {
                plain = Run(false, key, iv, associatedData, cipher.Concat(tag ?? new byte[0]).ToArray());
                return plain.Length;
            }
            catch (InvalidCipherTextException)
            {
                plain = null;
                return -1;
            }
        }

        private byte[] Run(bool encrypt, byte[] key, byte[] iv, byte[] associatedData, byte[] input)
        {
            if (key == null || key.Length != m_KeyBytes)
            {
                throw new CryptographicException("Invalid AES-GCM key length.");
            }
            var gcm = new GcmBlockCipher(new AesEngine());
            gcm.Init(encrypt, new AeadParameters(new KeyParameter(key), TagLength * 8, iv, associatedData));
            var output = new byte[gcm.GetOutputSize(input.Length)];
            int length = gcm.ProcessBytes(input, 0, input.Length, output, 0);
            length += gcm.DoFinal(output, length);
            return output.Take(length).ToArray();
        }
    }
}

namespace Siemens.Automation.DomainServices.DomainGrid
{
    using System.Resources;
    using System.Windows.Forms;
    using Siemens.Automation.Basics;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.FrameApplication;

    public partial interface IDomainGrid
    {
        bool ConfigureGrid(string configurationFile);
        void SetWorkingContext(IWorkingContext workingContext);
        void SetContextObject(object contextObject);
        void SetViewFrame(IViewFrame viewFrame);
        void CreateGrid(ResourceManager resourceManager);
        Control GetBaseControl();
        void DoOperation();
        void RefreshData(string serviceId);
        void InvokeGridAction(string action);
        void HideColumn(string columnId);
        void ShowColumn(string columnId);
        void Close();
        void DisposeGrid();
    }

    public partial interface IDomainGridSelectionHelper
    {
        ICollection GetFilteredSelection(string column);
    }

    // The grid engine (sorting, grid actions) is the platform's; this stand-in hosts a grid control with the rows of the
    // configuration's root collection (Members.PlcSim.cs) and answers for it, the working context and the view frame.
    public partial class DomainGrid
    {
        private global::Siemens.Automation.UI.Controls.Grid.Grid m_Grid;
        private IWorkingContext m_WorkingContext;

        public IViewFrame ViewFrame { get; private set; }

        public bool ConfigureGrid(string configurationFile) => !string.IsNullOrEmpty(configurationFile) && Configure(configurationFile);

        public void SetWorkingContext(IWorkingContext workingContext) => m_WorkingContext = workingContext;
        public void SetContextObject(object contextObject) => ContextObject = contextObject;
        public void SetViewFrame(IViewFrame viewFrame) => ViewFrame = viewFrame;
        public void CreateGrid(ResourceManager resourceManager) => m_Grid = m_Grid ?? new CommandGrid(this);
        public Control GetBaseControl() => m_Grid;
        public void DoOperation() => LoadRows();
        public void RefreshData() => RefreshData(string.Empty);
        public void RefreshData(string serviceId) => ReloadRows();
        public void InvokeGridAction(string action) { }
        public void HideColumn(string columnId) { }
        public void ShowColumn(string columnId) { }
        public void SetSortCondition(string serviceId, object sortCondition) { }
        public void Close() => ViewFrame = null;

        public void DisposeGrid()
        {
            m_Grid?.Dispose();
            m_Grid = null;
        }

        public void Dispose() => DisposeGrid();

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IWorkingContext)) return m_WorkingContext;
            if (serviceType == typeof(IViewFrame)) return ViewFrame;
            if (serviceType == typeof(global::Siemens.Automation.CommonServices.ILocalSelectionProvider)) return LocalSelection;
            if (m_Grid != null && serviceType.IsInstanceOfType(m_Grid)) return m_Grid;
            return serviceType.IsInstanceOfType(this) ? this : null;
        }

        public bool IsResponsible(ICommand command) => TakesRows(command);
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => false;
        public CommandResult Execute(ICommand command) => ExecuteRows(command);
        public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.None;
        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = null;
            detailedDescription = null;
            tooltipText = null;
        }
    }
}
