/*
 * In-memory chart objects for kernel tests. El is a generic element with a name-keyed attribute
 * dictionary, a parent and a child collection; Chart adds wires, margins and page data, Pin is a
 * connectable child of a block, Wire joins two pins, Items raises an event on each add, and Layout
 * names the layout an object uses. Building an El with a parent adds it to that parent's children,
 * so the tree builds itself. Chart.AddBlock and Chart.Connect create blocks with pins and the
 * wires between them, and SetAttribute raises ObjectChanged with the changed name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace FunctionCharts.Tests.Kernel
{
    /// <summary>
    /// The chart objects the kernel is handed by its caller (056's EditorLogic EL* adapters over the chart logic): a
    /// chart with blocks, their pins and the wires between pins, keeping their attributes by name.
    /// </summary>
    internal class El : IELObject
    {
        /// <summary>
        /// The parent's add event fires last, when the parent, layout and name are already set;
        /// attributes a caller sets afterwards, such as AddBlock's location and size, arrive after
        /// that event.
        /// </summary>
        public El(string name, string defaultType, El parent)
        {
            Parent = parent;
            Layout = new Layout(defaultType);
            Attributes["FunctionCharts.Name"] = name;
            // A null parent makes a root element, as Chart does.
            parent?.Children.Add(this);
        }

        public Dictionary<string, object> Attributes { get; } = new Dictionary<string, object>();
        public Items Children { get; } = new Items();
        public El Parent { get; }
        public Layout Layout { get; set; }
        /// <summary>
        /// Walks up the parents until an element that is a Chart; an element outside any chart
        /// gives null.
        /// </summary>
        public Chart Root => this as Chart ?? Parent?.Root;

        public event EventHandler<ELModificationsEventArgs> ObjectChanged;

        /// <summary>
        /// The name is always read from the attribute, so setting FunctionCharts.Name through
        /// SetAttribute renames the element and the wires built from it.
        /// </summary>
        public string Name => (string)Attributes["FunctionCharts.Name"];
        public string TestName => Name;
        public string TestId => Name;
        public string TestValue => string.Empty;
        public bool IsDeleted { get; set; }
        public Point DisplayLocation { get; set; }
        public Size DisplaySize { get; set; }
        public bool HasProperties => true;
        public bool SelectAfterAdd => false;

        public void VisibilityChanged(bool visible) { }
        public object GetSelectionObject() => this;
        public IEL GetChart() => Root;
        /// <summary>
        /// A missing attribute or one of another type gives default(T); the visibility flag is
        /// ignored.
        /// </summary>
        public T GetAttribute<T>(string name, bool registerOnlyIfVisible) => Attributes.TryGetValue(name, out object value) && value is T t ? t : default(T);

        public void SetAttribute(string name, object value)
        {
            // The value is stored before ObjectChanged is raised, so handlers read the new value.
            Attributes[name] = value;
            ObjectChanged?.Invoke(this, new ELModificationsEventArgs(new List<string> { name }));
        }

        public bool ValidateAttribute(string name, object value, ref ValidationInfo validation) => true;
        public string[] GetAttributeExtensions(string name) => null;
        public AttributeProperties GetAttributeProperties(string name) => AttributeProperties.Enabled;
        public void GetCommandInfo(string commandId, out CommandInfo commandInfo) => commandInfo = new CommandInfo();
        public object GetGraphicsAttributes(string hint) => null;
        public object GetService(Type serviceType) => null;
        public void Dispose() { }
        public IEL GetParent() => Parent;
        public IELCollection GetChildren() => Children;
        public void ResetChildren() { }
        public bool CanResize() => true;
        public IImageObject GetImage(string attributeName) => null;
        public IELObjectLayout GetLayout() => Layout;

        public void GetForcing(out bool forcingEnabled, out bool forcingActive)
        {
            forcingEnabled = false;
            forcingActive = false;
        }

        /// <summary>
        /// Scans every wire of the chart; with scanChildren a block also collects the wires on its
        /// pins. Root is dereferenced, so an element outside a chart throws a
        /// NullReferenceException here.
        /// </summary>
        public List<IELConnection> GetAllConnections(bool scanChildren)
            => Root.Wires.OfType<Wire>().Where(w => w.Touches(this, scanChildren)).Cast<IELConnection>().ToList();
    }

    internal sealed class Chart : El, IELDiagram
    {
        public Chart(string name) : base(name, "Chart", null) { }

        public Items Wires { get; } = new Items();
        public int Rows { get; set; } = 1;
        public int Columns { get; set; } = 1;
        public CfcGlobals.MarginMode MarginMode { get; set; }
        public int MaxMarginSize => 40;
        public int MinMarginSize => 5;
        public int PageWidth => 140;
        public int PageHeight => 100;
        public bool TwoLineMargin { get; set; }
        /// <summary>
        /// Both margins are kept in one Size, Width for the left and Height for the right; each
        /// setter keeps the other side as it was.
        /// </summary>
        public int MarginSizeLeft { get => m_Margins.Width; set => SetMargins(new Size(value, m_Margins.Height)); }
        public int MarginSizeRight { get => m_Margins.Height; set => SetMargins(new Size(m_Margins.Width, value)); }

        /// <summary>Left and right margin width.</summary>
        private Size m_Margins = new Size(10, 10);

        /// <summary>The chart logic reports a new margin size as the change of its margin attribute.</summary>
        private void SetMargins(Size margins)
        {
            m_Margins = margins;
            SetAttribute("FunctionCharts.MarginSize", margins);
        }

        public Size GetPageSize() => new Size(PageWidth, PageHeight);
        public IELCollection GetConnections() => Wires;
        public string GetContextMenuName(object selection) => null;
        public void OnViewChanging() { }
        public void OnViewChanged() { }
        public bool CanModifyRows() => true;
        public bool CanModifyColumns() => true;
        public void UseLocalSettings() { }
        public void UseBLSettings(bool save) { }

        public El AddBlock(string name, Point location, int inputs, int outputs)
        {
            var block = new El(name, "Block", this);
            block.Attributes["FunctionCharts.Location"] = location;
            // The height grows with the longer pin side: 2 inputs and 3 outputs give 4 + 2 * 3 =
            // 10. The width is always 12.
            block.Attributes["FunctionCharts.Size"] = new Size(12, 4 + 2 * Math.Max(inputs, outputs));
            // Pins are numbered from 1 (IN1, OUT1, ...), and the El constructor puts each one
            // among the block's children. The initializer then replaces the default layout that
            // the constructor built.
            for (int i = 0; i < inputs; i++) new Pin("IN" + (i + 1), "InParameter", block) { Layout = ParameterLayout("InParameter", "ConnectableIn") };
            for (int i = 0; i < outputs; i++) new Pin("OUT" + (i + 1), "OutParameter", block) { Layout = ParameterLayout("OutParameter", "ConnectableOut") };
            return block;
        }

        /// <summary>The parameters' layouts: read from Kernel/Data/Layouts/Parameters.xml when ParameterLayouts is set.</summary>
        public string ParameterLayouts { get; set; }

        /// <summary>
        /// Without a file this gives a built-in layout by default type; with one, a layout named
        /// ConnectableIn or ConnectableOut whose file name is kept in Description.
        /// </summary>
        private Layout ParameterLayout(string defaultType, string name)
            => ParameterLayouts == null ? new Layout(defaultType) : new Layout(defaultType, name, ELObjectLayoutType.FileName, ParameterLayouts);

        public Wire Connect(El from, string output, El to, string input)
        {
            // Finds the pins by exact name; Single throws if the block has no such pin or more
            // than one. Adding to Wires raises the chart's add event, and the pins themselves keep
            // no record of the wire.
            var wire = new Wire(from.Children.OfType<Pin>().Single(p => p.Name == output), to.Children.OfType<Pin>().Single(p => p.Name == input));
            Wires.Add(wire);
            return wire;
        }
    }

    internal sealed class Pin : El, IELConnector
    {
        public Pin(string name, string defaultType, El block) : base(name, defaultType, block) { }

        public bool CanConnect(IELConnector target, IELConnection connection, bool replace) => true;
        public object GetTargetObject(bool remoteOnly) => null;
        public CommonGlobals.SfcContactType GetSfcContactTypes() => 0;
        public IList<string> GetSfcContacts() => null;
    }

    internal sealed class Wire : IELConnection
    {
        public Wire(Pin source, Pin target)
        {
            Source = source;
            Target = target;
        }

        public Pin Source { get; }
        public Pin Target { get; }

        public bool Touches(El element, bool scanChildren)
            => Source == element || Target == element || scanChildren && (Source.Parent == element || Target.Parent == element);

        public event EventHandler<ELModificationsEventArgs> ObjectChanged;
        public event EventHandler<EventArgs> ConnectionChangedEvent;

        /// <summary>
        /// Built from block and pin names, for example A.OUT1-B.IN2, so renaming a block changes
        /// the wire's name.
        /// </summary>
        public string Name => Source.Parent.Name + "." + Source.Name + "-" + Target.Parent.Name + "." + Target.Name;
        public string TestName => Name;
        public string TestId => Name;
        public string TestValue => string.Empty;
        public bool IsDeleted => false;
        public bool LeftNegation => false;
        public bool RightNegation => false;
        public bool? OnlineValue => null;
        public bool HasProperties => false;

        public void VisibilityChanged(bool visible) { }
        public object GetSelectionObject() => this;
        public IEL GetChart() => Source.Root;
        /// <summary>
        /// Wires keep no attributes: reads give default(T) and writes are dropped.
        /// </summary>
        public T GetAttribute<T>(string name, bool registerOnlyIfVisible) => default(T);
        public void SetAttribute(string name, object value) { }
        public bool ValidateAttribute(string name, object value, ref ValidationInfo validation) => true;
        public string[] GetAttributeExtensions(string name) => null;
        public AttributeProperties GetAttributeProperties(string name) => AttributeProperties.Enabled;
        public void GetCommandInfo(string commandId, out CommandInfo commandInfo) => commandInfo = new CommandInfo();
        public object GetGraphicsAttributes(string hint) => null;
        public object GetService(Type serviceType) => null;
        public void Dispose() { }
        public IELConnector GetLeftConnector() => Source;
        public IELConnector GetRightConnector() => Target;
        public IELConnector GetLeftConnectorForMargin() => Source;
        public IELConnector GetRightConnectorForMargin() => Target;
        /// <summary>
        /// Each call builds a new built-in layout of type Connection.
        /// </summary>
        public IELObjectLayout GetLayout() => new Layout("Connection");
    }

    internal sealed class Items : IELCollection
    {
        /// <summary>
        /// Items can only grow, because there is no remove.
        /// </summary>
        private readonly List<IEL> m_Items = new List<IEL>();

        /// <summary>
        /// The estimate is the exact count.
        /// </summary>
        public int EstimatedSize => m_Items.Count;
        public event EventHandler<CollectionChangedEventArgs> CollectionChangedEvent;

        public void Add(IEL item)
        {
            m_Items.Add(item);
            // Raised after the item is stored, with one Added event for each item.
            CollectionChangedEvent?.Invoke(this, new CollectionChangedEventArgs(new List<CollectionChangedEventArgs.CollectionEvent>
                { new CollectionChangedEventArgs.CollectionEvent(item, CollectionChangedEventArgs.Reason.Added) }));
        }

        public IEnumerator<IEL> GetEnumerator() => m_Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }
    }

    /// <summary>An object's layout: built in by its default type, or a named layout from a file or an XML text.</summary>
    internal sealed class Layout : IELObjectLayout
    {
        public Layout(string defaultType, string name = null, ELObjectLayoutType type = ELObjectLayoutType.BuiltIn, string description = null)
        {
            DefaultType = defaultType;
            LayoutName = name;
            LayoutType = type;
            Description = description;
        }

        /// <summary>
        /// The layout name when one is set, otherwise the default type, so two built-in layouts of
        /// the same type share an Id.
        /// </summary>
        public object Id => LayoutName ?? DefaultType;
        public string LayoutName { get; }
        public string DefaultType { get; }
        public ELObjectLayoutType LayoutType { get; }
        public string Description { get; }
    }
}
