// Stand-in for the engineering platform's Siemens.Automation.DomainServices (outside host): grid row and collection
// contracts, online and lifelist services, tags, the password holder and the AES-GCM provider (GCM built on the
// framework's AES block cipher).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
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
            using (var aes = CreateBlockCipher(key))
            {
                byte[] j0 = CounterBlock(aes, iv);
                cipher = Ctr(aes, j0, plain);
                tag = Tag(aes, j0, associatedData ?? new byte[0], cipher);
                return cipher.Length;
            }
        }

        public int Decrypt(byte[] cipher, byte[] associatedData, byte[] tag, byte[] key, byte[] iv, ref byte[] plain)
        {
            using (var aes = CreateBlockCipher(key))
            {
                byte[] j0 = CounterBlock(aes, iv);
                byte[] expected = Tag(aes, j0, associatedData ?? new byte[0], cipher);
                int difference = tag == null || tag.Length != TagLength ? 1 : 0;
                for (int i = 0; difference == 0 && i < TagLength; i++)
                {
                    difference |= expected[i] ^ tag[i];
                }
                if (difference != 0)
                {
                    plain = null;
                    return -1;
                }
                plain = Ctr(aes, j0, cipher);
                return plain.Length;
            }
        }

        private ICryptoTransform CreateBlockCipher(byte[] key)
        {
            if (key == null || key.Length != m_KeyBytes)
            {
                throw new CryptographicException("Invalid AES-GCM key length.");
            }
            using (var aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                return aes.CreateEncryptor(key, null);
            }
        }

        private static byte[] Block(ICryptoTransform aes, byte[] input)
        {
            var output = new byte[16];
            aes.TransformBlock(input, 0, 16, output, 0);
            return output;
        }

        private static byte[] CounterBlock(ICryptoTransform aes, byte[] iv)
        {
            if (iv.Length == 12)
            {
                var j0 = new byte[16];
                Buffer.BlockCopy(iv, 0, j0, 0, 12);
                j0[15] = 1;
                return j0;
            }
            return GHash(Block(aes, new byte[16]), new byte[0], iv);
        }

        private static byte[] Ctr(ICryptoTransform aes, byte[] j0, byte[] input)
        {
            var output = new byte[input.Length];
            var counter = (byte[])j0.Clone();
            for (int offset = 0; offset < input.Length; offset += 16)
            {
                for (int i = 15; i >= 12 && ++counter[i] == 0; i--) { }
                byte[] stream = Block(aes, counter);
                for (int i = 0; i < 16 && offset + i < input.Length; i++)
                {
                    output[offset + i] = (byte)(input[offset + i] ^ stream[i]);
                }
            }
            return output;
        }

        private static byte[] Tag(ICryptoTransform aes, byte[] j0, byte[] associatedData, byte[] cipher)
        {
            byte[] s = GHash(Block(aes, new byte[16]), associatedData, cipher);
            byte[] mask = Block(aes, j0);
            for (int i = 0; i < 16; i++)
            {
                s[i] ^= mask[i];
            }
            return s;
        }

        private static byte[] GHash(byte[] h, byte[] associatedData, byte[] cipher)
        {
            var y = new byte[16];
            foreach (byte[] data in new[] { associatedData, cipher })
            {
                for (int offset = 0; offset < data.Length; offset += 16)
                {
                    for (int i = 0; i < 16 && offset + i < data.Length; i++)
                    {
                        y[i] ^= data[offset + i];
                    }
                    y = Multiply(y, h);
                }
            }
            var lengths = BitConverter.GetBytes((ulong)associatedData.Length * 8).Reverse()
                .Concat(BitConverter.GetBytes((ulong)cipher.Length * 8).Reverse()).ToArray();
            for (int i = 0; i < 16; i++)
            {
                y[i] ^= lengths[i];
            }
            return Multiply(y, h);
        }

        private static byte[] Multiply(byte[] x, byte[] y)
        {
            var z = new byte[16];
            var v = (byte[])y.Clone();
            for (int i = 0; i < 128; i++)
            {
                if ((x[i / 8] & (0x80 >> (i % 8))) != 0)
                {
                    for (int k = 0; k < 16; k++) z[k] ^= v[k];
                }
                bool lsb = (v[15] & 1) != 0;
                for (int k = 15; k > 0; k--) v[k] = (byte)((v[k] >> 1) | (v[k - 1] << 7));
                v[0] >>= 1;
                if (lsb) v[0] ^= 0xE1;
            }
            return z;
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

    // The grid engine (configuration file, rows from the factory named there, sorting, grid actions) is the platform's;
    // this stand-in hosts an empty grid control and answers for it, the working context and the view frame.
    public partial class DomainGrid
    {
        private global::Siemens.Automation.UI.Controls.Grid.Grid m_Grid;
        private IWorkingContext m_WorkingContext;

        public IViewFrame ViewFrame { get; private set; }

        public bool ConfigureGrid(string configurationFile) => !string.IsNullOrEmpty(configurationFile);

        public void SetWorkingContext(IWorkingContext workingContext) => m_WorkingContext = workingContext;
        public void SetContextObject(object contextObject) { }
        public void SetViewFrame(IViewFrame viewFrame) => ViewFrame = viewFrame;
        public void CreateGrid(ResourceManager resourceManager) => m_Grid = m_Grid ?? new global::Siemens.Automation.UI.Controls.Grid.Grid();
        public Control GetBaseControl() => m_Grid;
        public void DoOperation() { }
        public void RefreshData() => RefreshData(string.Empty);
        public void RefreshData(string serviceId) => m_Grid?.Invalidate();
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
            if (m_Grid != null && serviceType.IsInstanceOfType(m_Grid)) return m_Grid;
            return serviceType.IsInstanceOfType(this) ? this : null;
        }

        public bool IsResponsible(ICommand command) => false;
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => false;
        public CommandResult Execute(ICommand command) => new CommandResult(CommandReturnCodes.NotHandled);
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
