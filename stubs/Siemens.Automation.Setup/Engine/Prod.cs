// Stand-in for the setup engine's product model (Sia.Engine.Prod): products, features, setup units and languages read from the setup description.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Engine.Prop;

namespace Siemens.Automation.Setup.Sia.Engine.Prod
{
    /// <summary>What is on the machine, as the setup description states it.</summary>
    public enum InstallState { NotLicInstalled, Installed, Older, Newer, Incomplete }

    /// <summary>What is requested for (Request) or will be done with (Action) an item.</summary>
    public enum SelectionAction { DoNothing, Install, Require, Repair, Uninstall, ARP_Uninstall }

    public enum SelectionState { NotRequested, RequestToInstall, RequestToRemove }

    public class SelectionStateChangedEventArgs : EventArgs
    {
        public SelectionStateChangedEventArgs(SelectionState state, SelectionAction oldAction, SelectionAction newAction)
        {
            State = state;
            OldAction = oldAction;
            NewAction = newAction;
        }

        public SelectionState State { get; private set; }
        public SelectionAction OldAction { get; private set; }
        public SelectionAction NewAction { get; private set; }
    }

    /// <summary>A link from an item to one of its parts; the condition decides whether the part takes part.</summary>
    public class InstallableItemRelation
    {
        public InstallableItemRelation(InstallableItem item, bool isConditionSatisfied)
        {
            Item = item;
            IsConditionSatisfied = isConditionSatisfied;
        }

        public InstallableItem Item { get; private set; }
        public bool IsConditionSatisfied { get; private set; }
    }

    /// <summary>Anything the setup can install: features, setup units, languages.</summary>
    public class InstallableItem
    {
        private SelectionAction m_Request = SelectionAction.DoNothing;

        public InstallableItem(string name, string title)
        {
            Name = name;
            Title = string.IsNullOrEmpty(title) ? name : title;
            Parts = new List<InstallableItemRelation>();
            Containers = new List<InstallableItem>();
        }

        public event EventHandler<SelectionStateChangedEventArgs> SelectionStateChanged;

        public string Name { get; private set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public long SizeBytes { get; set; }
        public bool IsLocked { get; set; }
        public CVersion VersionAvailable { get; protected set; }
        public CVersion VersionInstalled { get; protected set; }
        public List<InstallableItemRelation> Parts { get; private set; }
        public List<InstallableItem> Containers { get; private set; }

        public InstallState InstallState
        {
            get
            {
                if (VersionInstalled == null) return InstallState.NotLicInstalled;
                if (VersionAvailable == null || VersionInstalled == VersionAvailable) return InstallState.Installed;
                return VersionInstalled < VersionAvailable ? InstallState.Older : InstallState.Newer;
            }
        }

        public bool IsInstalled
        {
            get { return VersionInstalled != null; }
        }

        public SelectionAction Request
        {
            get { return m_Request; }
        }

        /// <summary>What the execution will do: the request, read against the install state and the maintenance properties.</summary>
        public virtual SelectionAction Action
        {
            get
            {
                if (IsInstalled)
                {
                    if (m_Request == SelectionAction.Uninstall || m_Request == SelectionAction.ARP_Uninstall || Installer.IsPropertyAll(WellKnownProductProperty.Remove))
                        return SelectionAction.Uninstall;
                    if (m_Request == SelectionAction.Repair || Installer.IsPropertyAll(WellKnownProductProperty.Reinstall))
                        return SelectionAction.Repair;
                    if ((m_Request == SelectionAction.Install || m_Request == SelectionAction.Require) && InstallState == InstallState.Older)
                        return SelectionAction.Install;
                    return SelectionAction.DoNothing;
                }
                return m_Request == SelectionAction.Install || m_Request == SelectionAction.Require ? SelectionAction.Install : SelectionAction.DoNothing;
            }
        }

        public bool IntendsToBeInstalled()
        {
            SelectionAction action = Action;
            return action == SelectionAction.Install || action == SelectionAction.Repair || (IsInstalled && action != SelectionAction.Uninstall);
        }

        public bool IsInUse()
        {
            return Containers.Any(c => c.IntendsToBeInstalled());
        }

        public virtual void SetRequest(SelectionAction request)
        {
            if (IsLocked && request != SelectionAction.Install && request != SelectionAction.Require && !IsInstalled)
                return;
            SetRequestOnly(request);
        }

        /// <summary>Sets the request of this item and its parts, not of child features.</summary>
        internal void SetRequestOnly(SelectionAction request)
        {
            SelectionAction oldAction = Action;
            m_Request = request;
            foreach (InstallableItemRelation part in Parts)
                if (part.IsConditionSatisfied)
                    part.Item.SetRequest(request == SelectionAction.Install ? SelectionAction.Require : request);
            OnSelectionStateChanged(oldAction);
        }

        protected void OnSelectionStateChanged(SelectionAction oldAction)
        {
            EventHandler<SelectionStateChangedEventArgs> handler = SelectionStateChanged;
            if (handler != null)
            {
                SelectionState state = m_Request == SelectionAction.Install || m_Request == SelectionAction.Require ? SelectionState.RequestToInstall
                    : m_Request == SelectionAction.DoNothing ? SelectionState.NotRequested : SelectionState.RequestToRemove;
                handler(this, new SelectionStateChangedEventArgs(state, oldAction, Action));
            }
        }

        internal void AddPart(InstallableItem part, bool condition)
        {
            Parts.Add(new InstallableItemRelation(part, condition));
            part.Containers.Add(this);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>Items by key, in the order they were added.</summary>
    public class InstallableItemList : IEnumerable<InstallableItem>
    {
        private readonly List<string> m_Keys = new List<string>();
        private readonly Dictionary<string, InstallableItem> m_Items = new Dictionary<string, InstallableItem>(StringComparer.OrdinalIgnoreCase);

        public void Add(InstallableItem item)
        {
            Add(item, item.Name);
        }

        public void Add(InstallableItem item, string key)
        {
            if (!m_Items.ContainsKey(key)) m_Keys.Add(key);
            m_Items[key] = item;
        }

        public IEnumerable<string> Keys { get { return m_Keys; } }
        public int Count { get { return m_Keys.Count; } }
        public InstallableItem this[string key] { get { return m_Items[key]; } }
        public bool Contains(string key) { return m_Items.ContainsKey(key); }

        public IEnumerator<InstallableItem> GetEnumerator()
        {
            return m_Keys.Select(k => m_Items[k]).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The package behind a setup unit.</summary>
    public class MsiSetup
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string ProductCode { get; set; }
    }

    public enum SetupClass { Msi, LanguagePack }

    /// <summary>One package that a feature consists of.</summary>
    public class SetupUnit : InstallableItem
    {
        public SetupUnit(string name, string title, CVersion available, CVersion installed) : base(name, title)
        {
            VersionAvailable = available;
            VersionInstalled = installed;
            MsiSetup = new MsiSetup { Name = name, DisplayName = Title };
        }

        public object MsiSetup { get; private set; }
        public virtual SetupClass SetupClass { get { return SetupClass.Msi; } }
        public void SetVersionAvailable(CVersion version) { VersionAvailable = version; }
        public void SetVersionInstalled(CVersion version) { VersionInstalled = version; }
    }

    public class SetupUnitLanguagePack : SetupUnit
    {
        public SetupUnitLanguagePack(string name, string title, CVersion available, CVersion installed, int languageId)
            : base(name, title, available, installed)
        {
            LanguageIDString = languageId.ToString();
        }

        public string LanguageIDString { get; private set; }
        public override SetupClass SetupClass { get { return SetupClass.LanguagePack; } }
    }

    /// <summary>A setup unit known only from the package cache of an installed product.</summary>
    public class SetupUnitFromMsiCache : SetupUnit
    {
        public SetupUnitFromMsiCache(string name, CVersion installed) : base(name, name, null, installed)
        {
        }
    }

    /// <summary>A selectable part of a product, shown as a node of the product tree.</summary>
    public class ProductFeature : InstallableItem
    {
        public ProductFeature(Product product, string name, string title) : base(name, title)
        {
            Product = product;
            Display = 1;
            UnistallConditions = new List<string>();
            IsVisible = true;
        }

        public Product Product { get; private set; }
        public ProductFeature ParentFeature { get; internal set; }
        /// <summary>Order in the tree (0 hides the feature; odd numbers show it expanded).</summary>
        public int Display { get; set; }
        /// <summary>Below or at the install level of "minimal" (100) or "typical" (200) the feature is chosen.</summary>
        public int InstallLevel { get; set; }
        public bool IsFolderFeature { get; set; }
        public bool IsForegnFeature { get; set; }
        public bool IsTbRFeature { get; set; }
        /// <summary>Installing the feature asks for a reboot.</summary>
        public bool RebootRequired { get; set; }
        public bool IsVisible { get; set; }
        public List<string> UnistallConditions { get; private set; }

        internal void SetVersions(CVersion available, CVersion installed)
        {
            VersionAvailable = available;
            VersionInstalled = installed;
        }

        public override void SetRequest(SelectionAction request)
        {
            base.SetRequest(request);
            foreach (ProductFeature child in Product.Features.Where(f => f.ParentFeature == this))
                child.SetRequest(request);
        }

        public static void SetMassRequest(SelectionAction request, List<ProductFeature> features)
        {
            foreach (ProductFeature feature in features)
                feature.SetRequest(request);
        }
    }

    /// <summary>A product of the bundle.</summary>
    public class Product : InstallableItem
    {
        private readonly List<ProductFeature> m_Features = new List<ProductFeature>();

        public Product(string name, string title, CVersion available, CVersion installed) : base(name, title)
        {
            VersionAvailable = available;
            VersionInstalled = installed;
            Features = new ReadOnlyCollection<ProductFeature>(m_Features);
        }

        public ReadOnlyCollection<ProductFeature> Features { get; private set; }
        public string ProductCode { get; set; }
        public bool IsMandatory { get; set; }
        /// <summary>The main package of an edition product; none in a plain bundle.</summary>
        public SetupUnit EditionMainPackage { get; set; }

        internal void AddFeature(ProductFeature feature)
        {
            m_Features.Add(feature);
        }

        public override SelectionAction Action
        {
            get
            {
                List<SelectionAction> actions = m_Features.Select(f => f.Action).Distinct().ToList();
                if (actions.Contains(SelectionAction.Uninstall) && m_Features.All(f => !f.IsInstalled || f.Action == SelectionAction.Uninstall))
                    return SelectionAction.Uninstall;
                if (actions.Contains(SelectionAction.Install)) return SelectionAction.Install;
                if (actions.Contains(SelectionAction.Repair)) return SelectionAction.Repair;
                if (actions.Contains(SelectionAction.Uninstall)) return SelectionAction.Uninstall;
                return SelectionAction.DoNothing;
            }
        }

        /// <summary>Reads the install state again; a product whose features are only partly on the machine is incomplete.</summary>
        public void RefreshInstallState()
        {
            bool anyInstalled = m_Features.Any(f => f.IsInstalled);
            if (anyInstalled && VersionInstalled == null)
                VersionInstalled = m_Features.First(f => f.IsInstalled).VersionInstalled;
            if (!anyInstalled && m_Features.Count > 0)
                VersionInstalled = null;
        }
    }

    /// <summary>A language in which the products can be installed.</summary>
    public class ProductLanguage : InstallableItem
    {
        public ProductLanguage(int id, string title, CVersion available, CVersion installed) : base(id.ToString(), title)
        {
            Id = id;
            VersionAvailable = available;
            VersionInstalled = installed;
        }

        public int Id { get; private set; }
        public bool MustBeInstalled { get; set; }

        public void ToggleRequest()
        {
            SetRequest(IntendsToBeInstalled() ? (IsInstalled ? SelectionAction.Uninstall : SelectionAction.DoNothing) : SelectionAction.Install);
        }
    }

    /// <summary>The product languages of the bundle, by language id.</summary>
    public class ProductLanguageList : IEnumerable<ProductLanguage>
    {
        private readonly List<ProductLanguage> m_Languages = new List<ProductLanguage>();

        internal void Add(ProductLanguage language)
        {
            m_Languages.Add(language);
        }

        public int Count { get { return m_Languages.Count; } }

        public bool Contains(string id)
        {
            return Get(id) != null;
        }

        public ProductLanguage Get(string id)
        {
            return m_Languages.FirstOrDefault(l => l.Name == id);
        }

        public ProductLanguage this[string id]
        {
            get
            {
                ProductLanguage language = Get(id);
                if (language == null) throw new KeyNotFoundException("Product language " + id);
                return language;
            }
        }

        public IEnumerator<ProductLanguage> GetEnumerator()
        {
            return m_Languages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>What the maintenance page shows of a bundle product.</summary>
    public class ProductInfo
    {
        public ProductInfo(Product product, PropertyList properties)
        {
            Product = product;
            Properties = properties;
            StartConditionsFailed = new List<Environ.ProductInitResult>();
            InitResult = new InstallerResult(InstallerAction.ProductInit, InstallerError.Success);
            IsBundleProduct = true;
        }

        public Product Product { get; private set; }
        public PropertyList Properties { get; private set; }
        public InstallerResult InitResult { get; internal set; }
        public List<Environ.ProductInitResult> StartConditionsFailed { get; private set; }
        public bool IsBundleProduct { get; internal set; }
        public bool IsMandatory { get { return Product.IsMandatory; } }
        public ProductInfo CorrespondingProductInfo { get; internal set; }
        public InstallState InstallState { get; private set; }

        public void RefreshInstallState()
        {
            Product.RefreshInstallState();
            InstallState = Product.InstallState;
        }

        /// <summary>Replaces [Property] placeholders with this product's properties.</summary>
        public string ResolveProperties(string text)
        {
            return Properties.ResolvePlaceholders(text);
        }
    }

    /// <summary>Constants of the native installer.</summary>
    public static class InstallerBase
    {
        public const int ERROR_ACCESS_DENIED = 5;
    }
}
