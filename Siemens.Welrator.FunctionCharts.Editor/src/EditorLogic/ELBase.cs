/*
 * Wraps editor-kernel objects in editor-logic objects that give the editor named attributes,
 * validation, images, command state and change events. EL holds the wrapped object and a private
 * ELProperties cache. Attribute requests go through GetAdapter, which pulls adapters lazily from
 * the object's property container, caches them and subscribes to their change events depending on
 * visibility. Adapter changes flow back through ELProperties.PropertyChanged into
 * EL.OnObjectChanged and out as ObjectChanged. ELBase.CreateObject picks the concrete wrapper for
 * a kernel object, and ELCollection maps a kernel collection and its change hints to wrappers
 * obtained from the editor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.FunctionCharts.Logic;

namespace Siemens.Welrator.FunctionCharts.EditorLogic
{
	#region EL
	internal abstract class EL : IEL
	{
		#region Interface implementations
		#region IEL
		/// <summary>
		/// Backing delegate for ObjectChanged; it is raised only from the two OnObjectChanged
		/// overloads.
		/// </summary>
		private event EventHandler<ELModificationsEventArgs> m_ObjectChanged;
		public event EventHandler<ELModificationsEventArgs> ObjectChanged
		{
			add { m_ObjectChanged += value; }
			remove { m_ObjectChanged -= value; }
		}
		#endregion
		#endregion

		#region Abstract class definition
		/// <summary>
		/// The container starts null and the cache empty; subclasses such as ELBase set the
		/// container afterwards through SetPropertyContainer. The object starts invisible, so
		/// adapters flagged as visible-only stay unsubscribed until VisibilityChanged(true).
		/// </summary>
		internal EL(object obj, IELEditor editor)
		{
			m_Object = obj;
			m_Editor = editor;
			m_Visible = false;
			m_PropertyContainer = null;
			m_Properties = new ELProperties(this);
		}

		public abstract string Name { get; }

		public IPropertyContainer PropertyContainer
		{
			get { return m_PropertyContainer; }
		}

		public bool HasProperties
		{
			get { return m_PropertyContainer != null; }
		}

		public abstract IEL GetChart();

		/// <summary>
		/// Unsubscribes every adapter still registered in the cache; overrides must call the base.
		/// </summary>
		public virtual void Dispose()
		{
			m_Properties.Dispose();
		}
		#endregion


		public string TestId
		{
			get { return ""; }
		}

		public virtual bool IsDeleted
		{
			get { return false; }
		}

		public abstract string TestName
		{
			get;
		}

		public abstract string TestValue
		{
			get;
		}

		/// <summary>
		/// Only a real change of state does work. Turning visible subscribes every cached adapter
		/// not yet registered. Turning invisible unsubscribes only those flagged as visible-only,
		/// so adapters added with registerOnlyIfVisible false keep reporting changes while hidden.
		/// </summary>
		public void VisibilityChanged(bool visible)
		{
			if (m_Visible != visible)
			{
				m_Visible = visible;
				if (m_Visible)
				{
					m_Properties.RegisterAdapter(true);
				}
				else
				{
					m_Properties.UnregisterAdapter(true);
				}
			}
		}


		public virtual object GetSelectionObject()
		{
			return null;
		}

		/// <summary>
		/// Delegates to the wrapped object when it is a service provider, otherwise returns null.
		/// </summary>
		public object GetService(Type serviceType)
		{
			IServiceProvider tmp = m_Object as IServiceProvider;
			if (tmp == null)
				return null;
			return tmp.GetService(serviceType);
		}

		public object GetGraphicsAttributes(string hint)
		{
			return null;
		}


		internal abstract object GetPasteTarget();

		internal abstract IClipboardTarget GetClipboardTarget();

		internal void OnObjectChanged(IList<string> adapters)
		{
			// Copying the delegate to a local before the null check invokes the handler list as it
			// was at that moment, even if a handler is removed in between.
			EventHandler<ELModificationsEventArgs> evt = m_ObjectChanged;
			if (evt != null)
				evt.Invoke(this, new ELModificationsEventArgs(adapters));
		}

		internal void OnObjectChanged(string adapter, bool valueChanged, bool attributeChanged)
		{
			EventHandler<ELModificationsEventArgs> evt = m_ObjectChanged;
			if (evt != null)
				evt.Invoke(this, new ELModificationsEventArgs(adapter, valueChanged, attributeChanged));
		}

		/// <summary>
		/// The registerOnlyIfVisible flag matters only on the first request for a name, since that
		/// is when the adapter is cached with it. Missing names return default(T). A stored value
		/// of another type makes the cast throw, and a null value throws when T is a value type.
		/// </summary>
		public virtual T GetAttribute<T>(string name, bool registerOnlyIfVisible)
		{
			IPropertyAdapter adapter = GetAdapter(name, registerOnlyIfVisible);
			if (adapter == null)
			{
				return default(T);
			}

			object val = adapter.PropertyValue;
			return (T)val;
		}

		/// <summary>
		/// Unknown names are ignored without notice.
		/// </summary>
		public virtual void SetAttribute(string name, object value)
		{
			IPropertyAdapter adapter = GetAdapter(name, true);
			if (adapter != null)
			{
				adapter.PropertyValue = value;
			}
		}

		/// <summary>
		/// The adapter's override name is split at semicolons, so "A;B" gives ["A","B"]. A null
		/// name, a missing adapter, an adapter without a layout override or an empty override name
		/// all give null.
		/// </summary>
		public virtual string[] GetAttributeExtensions(string name)
		{
			string[] overrides = null;
			if (name != null)
			{
				IPropertyAdapter adapter = GetAdapter(name, true);
				if (adapter != null)
				{
					IWiringEditorLayoutOverride ov = adapter as IWiringEditorLayoutOverride;
					if (ov != null)
					{
						string overs = ov.GetOverrideName();
						if (overs != null && overs.Length > 0)
						{
							overrides = overs.Split(new char[] { ';' });
						}
					}
				}
			}
			return overrides;
		}

		/// <summary>
		/// Starts with no flags, so an unknown attribute reports neither ReadOnly nor Enabled.
		/// </summary>
		public virtual AttributeProperties GetAttributeProperties(string name)
		{
			AttributeProperties props = 0;
			IPropertyAdapter adapter = GetAdapter(name, true);
			if (adapter != null)
			{
				if (adapter.ReadOnly)
				{
					props |= AttributeProperties.ReadOnly;
				}
				if (adapter.Enable)
				{
					props |= AttributeProperties.Enabled;
				}
			}

			return props;
		}

		/// <summary>
		/// The state is reset to Ok before anything else, so a missing adapter or validator counts
		/// as valid and leaves the description unchanged. A found adapter is cast straight to
		/// IServiceProvider, so it must implement it.
		/// </summary>
		public bool ValidateAttribute(string name, object value, ref ValidationInfo validation)
		{
			IPropertyAdapter adapter = GetAdapter(name, true);
			IPropertyValidateValue validate = null;
			validation.State = ValidationState.Ok;
			if (adapter != null)
			{
				validate = ((IServiceProvider)adapter).GetService(typeof(IPropertyValidateValue)) as IPropertyValidateValue;
			}
			if (validate != null)
			{
				IErrorInfo info = new Siemens.Welrator.FunctionCharts.Logic.Common.ErrorInfo();
				validate.ValidateValue(value, null, null, info);
				// Error states other than the three mapped here leave the state Ok, but the
				// description is still copied.
				switch (info.ErrorState)
				{
					case ErrorState.Error:
						validation.State = ValidationState.Error;
						break;
					case ErrorState.Warning:
						validation.State = ValidationState.Warning;
						break;
					case ErrorState.Info:
						validation.State = ValidationState.Info;
						break;
				}
				validation.Description = info.ErrorDescription;
			}
			return validation.State == ValidationState.Ok;
		}
	
		/// <summary>
		/// Builds a command for the id, attaches the wrapped object to it and asks the command
		/// processor for its UI state. The command counts as executable only when an update comes
		/// back enabled, and only then are text and image filled in.
		/// </summary>
		public void GetCommandInfo(string commandId, out CommandInfo commandInfo)
		{
			commandInfo = new CommandInfo();
			commandInfo.CanExecute = false;
			Siemens.Automation.CommonServices.ICommand cmd = m_Editor.CommandProcessor.CreateCommand(commandId, 1, 0);
			m_Editor.CommandProcessor.AddCommandObject(cmd, m_Object);
			Siemens.Automation.CommonServices.ICommandUIUpdate actUpdate = m_Editor.CommandProcessor.UpdateUI(cmd);
			if (actUpdate != null && actUpdate.Enabled)
			{
				commandInfo.CanExecute = true;
				commandInfo.Text = actUpdate.Text.ToString();
				commandInfo.Image = new DotNetImage(actUpdate.Icon.ToBitmap());
			}
		}

		/// <summary>
		/// Only an ImageResource value yields an image. Exceptions of the two caught kinds while
		/// building the bitmap make the method return null, as every other failing case does.
		/// </summary>
		public virtual IImageObject GetImage(string attributeName)
		{
			IPropertyAdapter adapter = GetAdapter(attributeName, true);
			ImageResource imgRes = null;
			if (adapter != null)
			{
				imgRes = adapter.PropertyValue as ImageResource;
			}
			if (imgRes != null)
			{
				try
				{
					return new DotNetImage(imgRes.Bitmap());
				}
				catch (Siemens.Automation.Basics.RecoverableException)
				{
					// Ignore this exception
				}
				catch (ArgumentException)
				{
				}
			}
			return null;
		}

		#region Implementation

		/// <summary>
		/// Looks in the local cache first and falls back to the property container. A container hit
		/// is cached and subscribed at once when the object is visible or registerOnlyIfVisible is
		/// false. A null result from both is not cached, so the container is asked again on the
		/// next call.
		/// </summary>
		private IPropertyAdapter GetAdapter(string attributeName, bool registerOnlyIfVisible)
		{
			if (attributeName == null)
			{
				return null;
			}
			// A missing name yields null here because the default InternalAdapter has a null
			// Adapter.
			IPropertyAdapter adapter = m_Properties[attributeName];
			if (adapter == null)
			{
				if (m_PropertyContainer != null)
				{
					adapter = m_PropertyContainer[attributeName];
				}
				if (adapter != null)
				{
					m_Properties.AddPropertyAdapter(attributeName, adapter, m_Visible, registerOnlyIfVisible);
				}
			}
			return adapter;
		}

		/// <summary>
		/// Equality and hashing follow the wrapped object, so two wrappers of the same kernel
		/// object are interchangeable as dictionary keys.
		/// </summary>
		public override bool Equals(object obj)
		{
			EL tmp = obj as EL;
			if (tmp == null)
				return false;

			return this.m_Object.Equals(tmp.m_Object);
		}

		public override int GetHashCode()
		{
			return this.m_Object.GetHashCode();
		}

		protected void SetPropertyContainer(IPropertyContainer container)
		{
			m_PropertyContainer = container;
		}

		/// <summary>
		/// Replaces the whole cache; adapters given here are always subscribed, whatever the
		/// visibility.
		/// </summary>
		protected void SetPropertyAdapters(IDictionary<string, IPropertyAdapter> adapters)
		{
			m_Properties.SetAdapters(adapters, m_Visible);
		}
		#endregion

		#region Implementation of IPropertyContainer
		/// <summary>
		/// Name-keyed cache of adapters with their subscription state; it forwards adapter changes
		/// to the owning EL.
		/// </summary>
		class ELProperties : IPropertyContainer, IDisposable
		{
			/// <summary>
			/// Returns a new list of the cached names, so callers can change it without touching
			/// the cache.
			/// </summary>
			public IList<string> Properties
			{
				get
				{
					List<string> props = new List<string>();
					foreach (string name in m_Adapters.Keys)
					{
						props.Add(name);
					}
					return props;
				}
			}

			public IPropertyAdapter this[string name]
			{
				get
				{
					InternalAdapter adapter;
					m_Adapters.TryGetValue(name, out adapter);
					return adapter.Adapter;
				}
			}
			public ELProperties(EL el)
			{
				m_EL = el;
				m_Adapters = new Dictionary<string, InternalAdapter>();
			}

			public virtual void Dispose()
			{
				UnregisterAdapter(false);
			}

			/// <summary>
			/// All old adapters are unsubscribed before clearing, so none keeps calling back. Null
			/// entries are skipped, and a null dictionary leaves the cache empty.
			/// </summary>
			public void SetAdapters(IDictionary<string, IPropertyAdapter> adapters, bool visible)
			{
				// release old ones
				UnregisterAdapter(false);
				m_Adapters.Clear();
				if (adapters == null)
					return;

				foreach (KeyValuePair<string, IPropertyAdapter> set in adapters)
				{
					// ignore null adapters
					if (set.Value != null)
					{
						InternalAdapter adapter;
						adapter.Adapter = set.Value;
						adapter.Registered = false;
						adapter.RegisterOnlyIfVisible = false;
						m_Adapters[set.Key] = adapter;
					}
				}
				RegisterAdapter(visible);
			}

			/// <summary>
			/// InternalAdapter is a struct, so the entry is written back after its Registered flag
			/// changes.
			/// </summary>
			public void AddPropertyAdapter(string name, IPropertyAdapter adapter, bool visible, bool registerOnlyIfVisible)
			{
				if (adapter == null)
					return;

				InternalAdapter intAdapter;
				intAdapter.Adapter = adapter;
				intAdapter.Registered = false;
				intAdapter.RegisterOnlyIfVisible = registerOnlyIfVisible;
				m_Adapters[name] = intAdapter;
				if (visible || !registerOnlyIfVisible)
				{
					adapter.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(PropertyChanged);
					intAdapter.Registered = true;
					m_Adapters[name] = intAdapter;
				}
			}

			/// <summary>
			/// A change with reason Validation is reported as an attribute change and every other
			/// reason as a value change. Changes whose owner is a deleted domain object are
			/// dropped.
			/// </summary>
			void PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
			{
				IPropertyAdapter adapter = sender as IPropertyAdapter;
				if (adapter == null)
					return;

				Siemens.Welrator.ES.Interfaces.IDomainObject domain = adapter.PropertyOwner as Siemens.Welrator.ES.Interfaces.IDomainObject;
				if (domain != null)
				{
					// ignore changes of deleted domain objects
					if (domain.IsDeleted)
					{
						return;
					}
				}

				m_EL.OnObjectChanged(adapter.PropertyName, e.PropertyChangedReason != PropertyChangedReason.Validation, e.PropertyChangedReason == PropertyChangedReason.Validation);
			}

			/// <summary>
			/// The container's own ObjectChanged is not supported; adding or removing handlers has
			/// no effect.
			/// </summary>
			event EventHandler IPropertyContainer.ObjectChanged
			{
				add { /* dummy */ }
				remove { /* dummy */ }
			}

			#region Misc
			/// <summary>
			/// Each struct entry is copied, changed and put into a new dictionary that replaces the
			/// old one after the loop, rather than writing into the dictionary being enumerated.
			/// </summary>
			internal void RegisterAdapter(bool visible)
			{
				InternalAdapter adapter;
				Dictionary<string, InternalAdapter> newDir = new Dictionary<string, InternalAdapter>();
				foreach (string name in m_Adapters.Keys)
				{
					adapter = m_Adapters[name];
					if (!adapter.Registered)
					{
						if (visible || !adapter.RegisterOnlyIfVisible)
						{
							adapter.Adapter.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(PropertyChanged);
							adapter.Registered = true;
						}
					}
					newDir.Add(name, adapter);
				}
				this.m_Adapters = newDir;
			}
			/// <summary>
			/// With visibilityChanged false every registered adapter is unsubscribed; with true
			/// only the visible-only ones. Removing with a new delegate works because delegates
			/// compare equal by target and method.
			/// </summary>
			internal void UnregisterAdapter(bool visibilityChanged)
			{
				InternalAdapter adapter;
				Dictionary<string, InternalAdapter> newDir = new Dictionary<string, InternalAdapter>();
				foreach (string name in m_Adapters.Keys)
				{
					adapter = m_Adapters[name];
					if (adapter.Registered)
					{
						if (!visibilityChanged || adapter.RegisterOnlyIfVisible)
						{
							adapter.Adapter.PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(PropertyChanged);
							adapter.Registered = false;
						}
					}
					newDir.Add(name, adapter);
				}
				this.m_Adapters = newDir;
			}

			#region Fields
			private IDictionary<string, InternalAdapter> m_Adapters;
			private EL m_EL;
			#endregion

			#region Internal Datatypes
			private struct InternalAdapter
			{
				public IPropertyAdapter Adapter;
				// true if currently registered for ValueChanged events
				public bool Registered;
				// true if AdapterChanged event should only be registered when object is visible 
				public bool RegisterOnlyIfVisible;
			}
			#endregion
			#endregion
		}
		#endregion

		#region Fields
		/// <summary>
		/// The wrapped kernel object; Equals and GetHashCode are based on it.
		/// </summary>
		protected object m_Object;
		protected IELEditor m_Editor;
		private ELProperties m_Properties;
		/// <summary>
		/// Last state passed to VisibilityChanged; GetAdapter also uses it when adding adapters
		/// lazily.
		/// </summary>
		private bool m_Visible;
		private IPropertyContainer m_PropertyContainer;
		#endregion
	}
	#endregion

	#region ELConstants
	internal class ELConstants
	{
		public const string Name = "FunctionCharts.Name";
		public const string Comment = "FunctionCharts.Comment";
		public const string NewConnectionToOperand = "FunctionCharts.NewConnectionToOperand";
		public const string NewConnectionToChart = "FunctionCharts.NewConnectionToChart";
		public const string Location = "FunctionCharts.Location";
		public const string Size = "FunctionCharts.Size";
		public const string Background = "FunctionCharts.Background";
		public const string LineWidth = "FunctionCharts.LineWidth";
		public const string LineColor = "FunctionCharts.LineColor";
		public const string Wallpaper = "FunctionCharts.WallpaperFile";
		public const string Gamma = "FunctionCharts.WallpaperGamma";
		public const string Font = "FunctionCharts.Font";
		public const string FontSize = "FunctionCharts.FontSize";
		public const string FontStyle = "FunctionCharts.FontStyle";
		public const string Alignment = "FunctionCharts.Alignment";
		public const string AutoWrap = "FunctionCharts.AutoWrap";
		public const string TextColor = "FunctionCharts.TextColor";
		public const string BackColor = "FunctionCharts.BackColor";
		public const string ForeColor = "FunctionCharts.ForeColor";
		public const string Address = "FunctionCharts.Address";
		public const string Task = "ControlFlow.Task";
		public const string MarginMode = "FunctionCharts.MarginMode";
		public const string MarginSizeLeft = "FunctionCharts.MarginSize";
		public const string MarginSizeRight = "FunctionCharts.MarginSize";
		public const string TwoLineMargin = "FunctionCharts.MarginTwoLine";
		public const string Rows = "FunctionCharts.Rows";
		public const string Columns = "FunctionCharts.Columns";
		public const string PageSize = "FunctionCharts.PageSize";
		public const string ConnectorIcon = "Icon";
	}
	#endregion

	#region ELObject
	internal class ELBase : EL, IEL
	{
		#region Interface implementations

		#region IEL

		public override IEL GetChart()
		{
			return m_Editor.GetEditorObject(WiringEditorBase.GetDiagram());
		}

		public IEL GetParent()
		{
			return m_Editor.GetEditorObject(WiringEditorBase.GetParent());
		}

		public override object GetSelectionObject()
		{
			return WiringEditorBase.GetSelectionObject();
		}
		#endregion

		#endregion

		/// <summary>
		/// Takes the property container from the kernel object's services, so the object must
		/// implement IServiceProvider. A container missing from it leaves HasProperties false.
		/// </summary>
		protected ELBase(IWiringEditorBase obj, IELEditor editor)
			: base(obj, editor)
		{
			SetPropertyContainer(((IServiceProvider)WiringEditorBase).GetService(typeof(IPropertyContainer)) as IPropertyContainer);
		}

		/// <summary>
		/// The null-conditional covers wrappers made by CreateSingleObject, which have no editor.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			m_Editor?.RemoveCachedEditorObject(WiringEditorBase);
		}

		/// <summary>
		/// Each call returns a new snapshot of the kernel layout.
		/// </summary>
		public IELObjectLayout GetLayout()
		{
			return new ELObjectLayout(WiringEditorBase.GetLayout());
		}

		#region Internal Datatypes
		private class ELObjectLayout : IELObjectLayout
		{
			/// <summary>
			/// Values are copied once, so later changes to the kernel layout are not reflected.
			/// </summary>
			public ELObjectLayout(IWiringEditorLayout layout)
			{
				m_Id = layout.Id;
				m_LayoutName = layout.LayoutName;
				m_DefaultType = layout.DefaultType;
				switch (layout.LayoutType)
				{
					case EditorLayoutType.BuiltIn:
						m_LayoutType = ELObjectLayoutType.BuiltIn;
						break;
					case EditorLayoutType.FileName:
						m_LayoutType = ELObjectLayoutType.FileName;
						break;
					case EditorLayoutType.XmlString:
						m_LayoutType = ELObjectLayoutType.XmlString;
						break;
					// Any other layout type is Invalid.
					default:
						m_LayoutType = ELObjectLayoutType.Invalid;
						break;
				}
				m_Description = layout.Description;
			}

			#region Fields
			private object m_Id;
			private string m_LayoutName;
			private string m_DefaultType;
			private ELObjectLayoutType m_LayoutType;
			private string m_Description;
			#endregion

			#region Properties
			public object Id
			{
				get { return m_Id; }
			}
			public string LayoutName
			{
				get { return m_LayoutName; }
			}
			public string DefaultType
			{
				get { return m_DefaultType; }
			}
			public ELObjectLayoutType LayoutType
			{
				get { return m_LayoutType; }
			}
			public string Description
			{
				get { return m_Description; }
			}
			#endregion
		}
		#endregion

		#region Abstract class implementations
		public override string TestName
		{
			get { return WiringEditorBase.MsaaName; }
		}

		public override string TestValue
		{
			get { return WiringEditorBase.MsaaValue; }
		}

		internal static IEL CreateSingleObject(IWiringEditorBase obj)
		{
			return CreateObject(obj, null);
		}

		/// <summary>
		/// Tests run from connection, connector and diagram to plain object, so an object
		/// implementing several of these interfaces gets the first matching wrapper. Anything else
		/// throws ArgumentException.
		/// </summary>
		internal static ELBase CreateObject(IWiringEditorBase obj, IELEditor editor)
		{
			{
				IWiringEditorConnection con = obj as IWiringEditorConnection;
				if (con != null)
				{
					return new ELConnection(con, editor);
				}
			}
			{
				IWiringEditorConnector con = obj as IWiringEditorConnector;
				if (con != null)
				{
					return new ELConnector(con, editor);
				}
			}
			{
				IWiringEditorDiagram dia = obj as IWiringEditorDiagram;
				if (dia != null)
				{
					return new ELDiagram(dia, editor);
				}
			}
			{
				IWiringEditorObject o = obj as IWiringEditorObject;
				if (o != null)
				{
					return new ELObject(o, editor);
				}
			}
			throw new ArgumentException("CreateObject called with invalid object");
		}

		/// <summary>
		/// The name is looked up once from the "FunctionCharts.ConnectorName" adapter and cached.
		/// It is set to empty first, so a missing container or adapter is not looked up again. A
		/// non-string value sets null, and the lookup repeats on the next read. This path reads the
		/// container directly and neither caches nor subscribes the adapter.
		/// </summary>
		public override string Name
		{
			get
			{
				if (m_Name == null)
				{
					// not yet known - get from editor
					m_Name = "";
					IPropertyContainer container = ((IServiceProvider)WiringEditorBase).GetService(typeof(IPropertyContainer)) as IPropertyContainer;
					IPropertyAdapter nameAdapter = container != null ? container["FunctionCharts.ConnectorName"] : null;
					if (nameAdapter != null)
					{
						m_Name = nameAdapter.PropertyValue as string;
					}
				}
				return m_Name;
			}
		}

		public override bool IsDeleted
		{
			get { return WiringEditorBase.IsDeleted; }
		}

		internal override IClipboardTarget GetClipboardTarget()
		{
			return null;
		}

		internal override object GetPasteTarget()
		{
			return null;
		}

		#endregion

		/// <summary>
		/// Null when the wrapped object is not a kernel base object.
		/// </summary>
		private IWiringEditorBase WiringEditorBase
		{
			get { return m_Object as IWiringEditorBase; }
		}

		#region Fields
		private string m_Name;
		#endregion
	}
	#endregion

	#region ELCollection
	/// <summary>
	/// Wraps a kernel collection, mapping its items and change hints to editor objects obtained
	/// from the editor.
	/// </summary>
	internal class ELCollection : IELCollection
	{
		#region Interface implementation
		#region IELCollection

		public int EstimatedSize
		{
			get { return m_WiringEditorCollection.EstimatedSize; }
		}
		#endregion
		#endregion

		#region Constructors
		/// <summary>
		/// Subscribes to the kernel collection at once. Dispose must be called to unsubscribe; it
		/// also disposes the wrapped collection, which must implement IDisposable.
		/// </summary>
		public ELCollection(IWiringEditorCollection obj, IELEditor editor)
		{
			m_WiringEditorCollection = obj;
			m_Editor = editor;
			m_WiringEditorCollection.CollectionChangedEvent += WiringEditorCollection_CollectionChangedEvent;
		}

		public void Dispose()
		{
			m_WiringEditorCollection.CollectionChangedEvent -= WiringEditorCollection_CollectionChangedEvent;
			((IDisposable)m_WiringEditorCollection).Dispose();
		}

		event EventHandler<CollectionChangedEventArgs> IELCollection.CollectionChangedEvent
		{
			add { CollectionChanged += value; }
			remove { CollectionChanged -= value; }
		}

		/// <summary>
		/// Builds a full list of wrappers before enumerating, so the result is a snapshot that
		/// later changes to the kernel collection do not affect.
		/// </summary>
		public IEnumerator<IEL> GetEnumerator()
		{
			List<IEL> ret = new List<IEL>();
			foreach (IWiringEditorBase melObject in m_WiringEditorCollection)
			{
				ret.Add(m_Editor.GetEditorObject(melObject));
			}
			return ret.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((IEnumerable<IWiringEditorBase>)m_WiringEditorCollection).GetEnumerator();
		}
		#endregion

		#region Events
		#region IELCollection
		private EventHandler<CollectionChangedEventArgs> CollectionChanged;
		#endregion
		#endregion

		#region Event handler
		/// <summary>
		/// Runs only when someone listens. Add and Remove hints become Added and Removed entries
		/// holding the wrapper of the affected object. An event without hints is forwarded with
		/// empty args.
		/// </summary>
		private void WiringEditorCollection_CollectionChangedEvent(object sender, WiringEditorCollectionChangedEventArgs e)
		{
			if (CollectionChanged != null)
			{
				CollectionChangedEventArgs args = new CollectionChangedEventArgs();
				if (e.HasHints)
				{
					foreach (WiringEditorCollectionEventArgs hint in e.Hints)
					{
						CollectionChangedEventArgs.Reason reason;
						switch (hint.Reason)
						{
							case WiringEditorCollectionEventReason.Add:
								reason = CollectionChangedEventArgs.Reason.Added;
								break;
							case WiringEditorCollectionEventReason.Remove:
								reason = CollectionChangedEventArgs.Reason.Removed;
								break;
							default:
								return;
						}
						args.AddHint(new CollectionChangedEventArgs.CollectionEvent(m_Editor.GetEditorObject(hint.Object), reason));
					}
				}
				CollectionChanged(this, args);
			}
		}
		#endregion

		#region Fields
		private IWiringEditorCollection m_WiringEditorCollection;
		private IELEditor m_Editor;
		#endregion
	}
	#endregion
}
