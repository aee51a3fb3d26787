/*
 * Presents a statement domain object as an attribute-driven grid object whose values come from a
 * separate variable root. The constructor picks that root and takes its property container, which
 * feeds the tooltips, icons and the task property adapter. Reading "ControlFlow.Task" through
 * GetStringAttribute subscribes to the task adapter, so that later task changes call DoChange for
 * that attribute, and Dispose unsubscribes again. Under policy "PolicyControlFlow", or when the
 * root is a ProgramInclusion, the object is structured and rebuilds its children on every
 * GetChildren call. Only the "PolicyControlFlow" policy also allows dragging and reports the view
 * name "ControlFlow".
 */
using System;
using System.Collections;
using System.Reflection;
using Siemens.Automation.DomainServices;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class StatementGridObject : DomainGridObjectBase
	{
		#region Fields
		/// <summary>
		/// Object whose name, properties and services this grid object presents. It stays null when
		/// the link lookup finds nothing, and most members then fall back to empty, null or a
		/// reduced state.
		/// </summary>
		private IDomainObject m_VariableRoot;
		private ArrayList m_Itemlist;
		/// <summary>
		/// Task adapter that OnTaskChanged is attached to. It is non-null exactly while the handler
		/// is attached, so it also works as the subscription flag.
		/// </summary>
		private IPropertyAdapter m_TaskPropertyAdapter;
		/// <summary>
		/// Not used by this object itself; it is handed on to every child collection built in
		/// GetChildren.
		/// </summary>
		private TaskWatcher m_TaskWatcher;
		#endregion

		#region Interface

		public IDomainObject VariableRootFromStatementItem { get { return this.m_VariableRoot; } }

		#endregion

		#region Constructor
		
		public StatementGridObject(IDomainObject domainObject, string policy, IDomainGridObject parentItem, DomainGridCollection parentCollection, IDomainGridObjectCollectionContext domainGridContext, DomainGridFactoryBase domainGridFactory, TaskWatcher taskWatcher)
			: base(domainObject, policy, parentItem, parentCollection, domainGridContext, domainGridFactory)
		{
			m_TaskWatcher = taskWatcher;

			int typeId = domainObject.GetObjectType().Id;
			// An object of type id 40 is its own variable root. Any other type resolves its root
			// through link 36501, which can give null.
			switch (typeId)
			{
				case 40:
					m_VariableRoot = domainObject;
					break;
				default:
					m_VariableRoot = domainObject.GetLinkedObject(36501);
					break;
			}

			// PropertyContainer is assigned here only when a root exists, and the members below
			// check it for null before use.
			if (m_VariableRoot != null)
			{
				PropertyContainer = m_VariableRoot.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
			}
		}
		#endregion Constructor

		#region IDomainGridObject Related

		/// <summary>
		/// IBrowsable and IDomainContext are answered from the variable root rather than from the
		/// wrapped object, so callers browse and edit the root. All other service types fall
		/// through to the base class.
		/// </summary>
		public override object GetService(Type serviceType)
		{
			if (serviceType == typeof (IBrowsable))
			{
				return Tools.GetService<IBrowsable>(m_VariableRoot);
			}
			if (serviceType == typeof (IDomainContext))
			{
				if (m_VariableRoot == null)
					return null;
				// Builds the context from the root, the root's representative and the current view
				// name, and returns whatever IfValid gives for it.
				var context = new DomainContext(m_VariableRoot, m_VariableRoot.GetRepresentative(), ViewName, null);
				return context.IfValid();
			}
			return base.GetService(serviceType);
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				// The task handler is detached before the children are disposed. Because
				// base.Dispose sits in the finally block, it runs even if a child's Dispose
				// throws.
				DisableOnTaskChanged();
				if (m_Itemlist != null)
				{
					foreach (BlockVariableGridObject variablegridobject in m_Itemlist)
					{
						if (variablegridobject != null)
						{
							variablegridobject.Dispose();
						}
					}

					m_Itemlist.Clear();
					m_Itemlist = null;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Returns empty when either the container or the root is missing. The statement-like ids
		/// compose name, type and comment: a name "M1", a type shown as "FB1" and a comment
		/// "a\r\nb" give "M1 - FB1  -  a b". The type part uses " - " and the comment part uses a
		/// wider "  -  ". A missing name still leaves the separators in place.
		/// </summary>
		public override string GetTooltip(string attributeId)
		{
			if (PropertyContainer == null || m_VariableRoot == null)
				return string.Empty;

			switch (attributeId)
			{
				case "FunctionCharts.Name":
					return m_VariableRoot.Name;

				case "ControlFlow.Statement":
				case "ControlFlow.Program":
				case "ControlFlow.VariableOperand":
					{
						string tooltip = string.Empty;
						var namePropertyAdapter = PropertyContainer["FunctionCharts.Name"];
						if (namePropertyAdapter != null && namePropertyAdapter.PropertyValue != null)
						{
							tooltip += (string)namePropertyAdapter.PropertyValue;
						}
						var typePropertyAdapter = PropertyContainer["FunctionCharts.Type"];
						if (typePropertyAdapter != null && typePropertyAdapter.PropertyValue != null)
						{
							tooltip += " - ";
							// The type text comes from the adapter's TypeConverter, so the tooltip
							// shows its display form rather than the raw value's ToString.
							tooltip += typePropertyAdapter.TypeConverter.ConvertToString(typePropertyAdapter.PropertyValue);
						}
						var commentPropertyAdapter = PropertyContainer["FunctionCharts.CommentInstanceOrType"];
						if (commentPropertyAdapter != null)
						{
							var comment = (string) commentPropertyAdapter.PropertyValue;
							if (!string.IsNullOrEmpty(comment))
							{
								// Only CRLF pairs are turned into spaces, so the comment stays on
								// one tooltip line. A lone "\n" is left unchanged.
								comment = comment.Replace("\r\n", " ");
								tooltip += "  -  " + comment;
							}
						}

						return tooltip;
					}
				case "ControlFlow.Task":
					var taskCommentAdapter = PropertyContainer["ControlFlow.TaskComment"];
					if (taskCommentAdapter != null)
					{
						// The "as" cast gives null when the task comment is not a string.
						return taskCommentAdapter.PropertyValue as string;
					}

					break;
				case "ControlFlow.AdditionalTasksString":
					// The text comes from the resource table, and its ToString gives the string
					// shown to the user.
					var multiLanguageString = PropertyResource.GetString("TooltipStatementListAdditionalTask");
					if (multiLanguageString != null)
					{
						return multiLanguageString.ToString();
					}

					break;
			}

			return string.Empty;
		}

		/// <summary>
		/// Maps attribute groups to help references. For the statement-like ids, a non-empty
		/// "FunctionCharts.SpecificHelp" value replaces the fixed default. Ids that are not listed
		/// give an empty string.
		/// </summary>
		public override string GetCascadedTooltip(string attributeId)
		{
			var tooltip = string.Empty;
			switch (attributeId)
			{
				case "ControlFlow.Statement":
				case "ControlFlow.Program":
				case "ControlFlow.VariableOperand":
					tooltip = "oh-hlp:CTCfcFCP/3000";

					if (PropertyContainer != null)
					{
						var specifH = PropertyContainer["FunctionCharts.SpecificHelp"];
						if (specifH != null)
						{
							var value = specifH.PropertyValue as string;
							if ((value != null) && (value.Length > 0))
							{
								tooltip = value;
							}
						}
					}
					break;
				case "FunctionCharts.Comment":
				case "FunctionCharts.CommentInstanceOrType":
					tooltip = "oh-hlp:CTCfcFCP/1004";
					break;
				case "ControlFlow.Task":
				case "ControlFlow.AdditionalTasksString":
					tooltip = "oh-hlp:CTCfcFCP/1018";
					break;
			}
			return tooltip;
		}

		/// <summary>
		/// Ids that are not listed get state 0. "ControlFlow.Statement" gets 13 with a root and 1
		/// without one.
		/// </summary>
		public override long GetAttributeState(string attributeId)
		{
			long attributeState = 0L;
			switch (attributeId)
			{
				case "ControlFlow.Statement":
						if (m_VariableRoot != null)
						{
							attributeState = 13L;
						}
						else
						{
							attributeState = 1L;
						}
					break;
				case "ControlFlow.Program":
				case "ControlFlow.ProgramReadOnly":
					attributeState = 12L;
					break;
				case "ControlFlow.Task":
					// Equals(object, object) compares the boxed value of attribute 36001 with the
					// enum value. So a null or different value gives 2, and only
					// PRG_MAIN_MODE_FREELY gives 3.
					if (!Equals(MainTaskMode.PRG_MAIN_MODE_FREELY, DomainObject.GetAttribute(36001)))
						attributeState = 2L;
					else
						attributeState = 3L;
					break;
				case "FunctionCharts.ForTestFirstMember":
					attributeState = 1L;
					break;
			}
			return attributeState;
		}

		/// <summary>
		/// Only the two statement icon ids produce a value; every other id, including the two
		/// listed icon ids, gives null. The unknown-statement icon is a new ImageResource from this
		/// assembly's grid resource on every call.
		/// </summary>
		public override object GetAttribute(string attributeId)
		{
			object attrib = null;

			switch (attributeId)
			{
					case "StatementIcon":
						if (PropertyContainer == null)
							break;
						var propertyAdapter = PropertyContainer["Icon"];
						if (propertyAdapter == null)
							break;
						attrib = propertyAdapter.PropertyValue;
						break;
						

					case "UnknownStatementIcon":
						attrib = new ImageResource(Assembly.GetExecutingAssembly(), "Siemens.Welrator.FunctionCharts.Logic.Common.GridResource", "IconUnknownStatement");
						break;

					case "VariableOperandIcon":
						break;
					case "VariableIconRight":
						break;
			}
			return attrib;
		}


		/// <summary>
		/// Any id not in the first group is unsupported. The three ids that are listed explicitly
		/// also give false, just as the default case does.
		/// </summary>
		public override bool IsAttributeSupported(string attributeId)
		{
			switch (attributeId)
			{
					case "FunctionCharts.Name":
					case "FunctionCharts.Type":
					case "FunctionCharts.Comment":
					case "FunctionCharts.CommentInstanceOrType":
					case "FunctionCharts.Value":
					case "FunctionCharts.ValueFirstMember":
					case "FunctionCharts.SectionType":
					case "FunctionCharts.Invisible":
				case "ControlFlow.Task":
				case "ControlFlow.Position":
				case "ControlFlow.Statement":
				case "ControlFlow.Program":
				case "ControlFlow.VariableOperand":
				case "ControlFlow.AdditionalTasksString":
				case "ControlFlow.ProgramType":
				case "ControlFlow.ProgramReadOnly":
				case "ControlFlow.OutsideTask":
				case "Interconnection":
					return true;

					case "FunctionCharts.ForTestFirstMember":
					return false;
					case "FunctionCharts.OnlineValue":
					return false;
					case "FunctionCharts.OptimizeChartEnable":
					return false;
				default:
					return false;
			}
		}

		/// <summary>
		/// Uses the same condition as GetChildren, so a structured object always gets a child
		/// collection and an unstructured one gets null.
		/// </summary>
		public override bool IsStructured
		{
			get
			{
				if((m_Policy == "PolicyControlFlow") || (m_VariableRoot is ProgramInclusion))
				{
					return true;
				}
				return false;
			}
		}


		public override IList GetSupportedAttributeValues(string attributeId)
		{
			return null;
		}

		/// <summary>
		/// Known ids return null, and unknown ids return a marker text that names the id, for
		/// example "--&gt;attribute 'X' unknown".
		/// </summary>
		public override string GetStringAttribute(string attributeId)
		{
			var attrib = string.Empty;
			switch (attributeId)
			{
					case "FunctionCharts.Name":
					case "FunctionCharts.Type":
					case "FunctionCharts.Comment":
					case "FunctionCharts.CommentInstanceOrType":
					case "FunctionCharts.Value":
					case "FunctionCharts.ValueFirstMember":
					case "FunctionCharts.SectionType":
					case "FunctionCharts.ForTestFirstMember":
					case "FunctionCharts.Invisible":
					case "FunctionCharts.Family":
						attrib = null;
						break;

					case "ControlFlow.VariableOperand":
					case "ControlFlow.Position":
					case "ControlFlow.Statement":
					case "ControlFlow.Program":
					case "ControlFlow.AdditionalTasksString":
					case "ControlFlow.ProgramType":
					case "ControlFlow.ProgramReadOnly":
					case "ControlFlow.OutsideTask":
						attrib = null;
						break;
				case "ControlFlow.Task":
					// Reading the task value is what starts listening for task changes. Repeated
					// reads do not add handlers, because EnableOnTaskChanged checks the adapter
					// field first.
					EnableOnTaskChanged();
					attrib = null;
					break;
				default:
					attrib = "-->attribute '" + attributeId + "' unknown";
					break;
			}

			return attrib;
		}


		/// <summary>
		/// Each call drops the previous collection and builds a new one bound to the variable root.
		/// The new one uses the same policy, context, factory and task watcher. An empty previous
		/// collection is replaced without Clear.
		/// </summary>
		public override IDomainGridObjectCollection GetChildren(string policy, IDomainGridObjectCollectionContext domainGridContext)
		{
			if((m_Policy == "PolicyControlFlow") || (m_VariableRoot is ProgramInclusion))
			{
				if(DomainGridCollection != null && DomainGridCollection.Count > 0)
				{
					DomainGridCollection.Clear();
					DomainGridCollection = null;
				}
				
				DomainGridCollection = new DomainGridCollection(m_ParentCollection.WorkingContext, m_Policy, m_DomainGridContext, m_DomainGridFactory, m_TaskWatcher);
				((DomainGridCollectionBase)DomainGridCollection).Context = m_VariableRoot;
				return DomainGridCollection;
			}

			return null;
		}

		/// <summary>
		/// The "ControlFlow" ids and the name, comment and visibility ids are editable. Value, type
		/// and section ids are fixed, and any unknown id is treated as read-only.
		/// </summary>
		public override bool IsAttributeReadOnly(string attributeId)
		{
			switch(attributeId)
			{
					case "FunctionCharts.Value":
					case "FunctionCharts.ValueFirstMember":
					case "FunctionCharts.ForTestFirstMember":
					case "FunctionCharts.Type":
					case "FunctionCharts.SectionType":
					return true;

				case "ControlFlow.Task":
				case "ControlFlow.AdditionalTasksString":
				case "ControlFlow.VariableOperand":
				case "ControlFlow.Program":
				case "ControlFlow.Position":
				case "ControlFlow.Statement":
					//allow comment editing
				case "FunctionCharts.Name":
				case "FunctionCharts.Comment":
				case "FunctionCharts.CommentInstanceOrType":
				case "FunctionCharts.Invisible":
					return false;

				default:
					return true;
			}
		}


		public override bool IsRoot { get { return false; } }

		public override void SetStringAttribute(string attributeId, string value)
		{
			SuspendEvents();

			ResumeEvents();
		}

		/// <summary>
		/// The name type is taken from the root's Name, with string as the fallback when there is
		/// no root. Position reports Int32, and unknown ids give null.
		/// </summary>
		public override Type GetAttributeType(string attributeId)
		{
			string val = String.Empty;
			bool boolVal = false;
			switch(attributeId)
			{
				case "FunctionCharts.Name":
					if (m_VariableRoot == null)
						return val.GetType();
					return m_VariableRoot.Name.GetType();

				case "FunctionCharts.Type":
				case "FunctionCharts.Comment":
				case "FunctionCharts.CommentInstanceOrType":
				case "FunctionCharts.Value":
				case "FunctionCharts.ValueFirstMember":
				case "FunctionCharts.OnlineValue":
				case "FunctionCharts.SectionType":
				case "FunctionCharts.Family":
					return val.GetType();

				case "FunctionCharts.Invisible" :
				case "FunctionCharts.ForTestFirstMember":
					return boolVal.GetType();


				case "Interconnection":
				case "ControlFlow.Statement":
				case "ControlFlow.Task":
				case "ControlFlow.Program":
					return val.GetType();

				case "ControlFlow.Position":
					return Int32.MinValue.GetType();

				default:
					return null;
			}
		}
		#endregion IDomainGridObject Related

		#region Datenaustausch

		/// <summary>
		/// Dragging starts only under "PolicyControlFlow"; under any other policy the drag reports
		/// DragDropEffects.None.
		/// </summary>
		public override System.Windows.Forms.DragDropEffects DoBeginDrag(IFormatterCache formatterCache)
		{

			switch (m_Policy)
			{
				case "PolicyControlFlow":
					return base.DoBeginDrag(formatterCache);
			}

			return System.Windows.Forms.DragDropEffects.None;
		}

		/// <summary>
		/// Under other policies drag-over is ignored and the event args are left untouched.
		/// </summary>
		public override void DoDragOver(object targetObject, object alternateTargetObject, System.Windows.Forms.DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
		{
			switch (m_Policy)
			{
				case "PolicyControlFlow":
					base.DoDragOver(targetObject, alternateTargetObject, dragEventArgs, formatterCache, pasteBehaviour, mouseButton, viewDescription);
					return;
			}
			return;
		}


		#endregion

		#region IDomainEdit

		public override string GetViewName()
		{
			switch (m_Policy)
			{
				case "PolicyControlFlow":
					return "ControlFlow";
				default:
					return null;
			}
		}

		#endregion

		#region IDomainAutofill
		public override bool IsAutofillSupported(string attributeId)
		{
			switch (attributeId)
			{
				case "FunctionCharts.Value":
				case "FunctionCharts.ValueFirstMember":
				case "FunctionCharts.Comment":
				case "FunctionCharts.CommentInstanceOrType":
				case "ControlFlow.Task":
				case "ControlFlow.AdditionalTasksString":
				case "ControlFlow.VariableOperand":
					return true;
			}
			return false;
		}
		#endregion // IDomainAutofill

		#region Private Methods

		private void OnTaskChanged(object sender, PropertyAdapterUpdateEventArgs e)
		{
			DoChange("ControlFlow.Task");
		}

		/// <summary>
		/// The subscription happens at most once while the adapter field is set. If the container
		/// lacks "ControlFlow.Task", the field stays null and the next call tries again.
		/// </summary>
		private void EnableOnTaskChanged()
		{
			if (m_TaskPropertyAdapter == null)
			{
				if (this.PropertyContainer != null)
				{
					m_TaskPropertyAdapter = this.PropertyContainer["ControlFlow.Task"];
					if (m_TaskPropertyAdapter != null)
					{
						m_TaskPropertyAdapter.PropertyChanged += OnTaskChanged;
					}
				}
			}
		}

		private void DisableOnTaskChanged()
		{
			// prevent memory leak
			if (m_TaskPropertyAdapter != null)
			{
				m_TaskPropertyAdapter.PropertyChanged -= OnTaskChanged;
				// Clearing the field lets a later EnableOnTaskChanged subscribe again, and it
				// makes a second Dispose call harmless.
				m_TaskPropertyAdapter = null;
			}
		}

		#endregion Private Methods
		}
}
