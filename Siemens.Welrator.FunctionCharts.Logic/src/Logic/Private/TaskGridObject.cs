/*
 * Presents a task domain object as a grid object whose property container comes from the task
 * itself. Under policy "PolicyTaskSequence" it is structured and rebuilds its child collection on
 * every GetChildren call, without a task watcher. Tooltips come from the task's name, its
 * attribute 2 or the "ControlFlow.TaskComment" property. Several editable-looking attributes defer
 * their read-only flag to the matching property adapter.
 */
using System;
using System.Collections;
using System.Reflection;
using Siemens.Automation.DomainServices;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal class TaskGridObject : DomainGridObjectBase
	{
		public TaskGridObject(IDomainObject task, string policy, IDomainGridObject parentItem, DomainGridCollectionBase parentCollection, IDomainGridObjectCollectionContext domainGridContext, DomainGridFactoryBase domainGridFactory)
			: base(task, policy, parentItem, parentCollection, domainGridContext, domainGridFactory)
		{
			// The container can be null, and the members below check it before use.
			PropertyContainer = m_DomainObject.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				// Releases the child collection built by GetChildren; base.Dispose runs in the
				// finally block even if Clear throws.
				if(DomainGridCollection != null)
				{
					DomainGridCollection.Clear();
					DomainGridCollection = null;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		public override string GetTooltip(string attributeId)
		{
			// A deleted task gives an empty tooltip for every attribute.
			if (m_DomainObject.IsDeleted)
				return string.Empty;

			switch (attributeId)
			{
				case "FunctionCharts.Name":
					return m_DomainObject.Name;
				
				case "ControlFlow.ProgramReadOnly":
					var comment = m_DomainObject.GetAttribute(2);
					if (comment != null)
						return (string)comment;
					
					break;
				
				case "ControlFlow.Task":
					if (PropertyContainer != null)
					{
						var tmp = PropertyContainer["ControlFlow.TaskComment"];
						if (tmp != null)
							return tmp.PropertyValue.ToString();
					}

					// This diagnostic text is shown instead of a task comment when the container
					// or the "ControlFlow.TaskComment" adapter is missing.
					return "PropertyAdapter[ControlFlow.TaskComment] not found";
			}
			return string.Empty;
		}

		/// <summary>
		/// Only "ControlFlow.ProgramReadOnly" goes through EditorHelper formatting, and it passes
		/// an empty string when SpecificHelp is missing or empty. "ControlFlow.Task" returns its
		/// fixed reference unformatted, and other ids give empty.
		/// </summary>
		public override string GetCascadedTooltip(string attributeId)
		{
			var tooltip = string.Empty;
			switch (attributeId)
			{
				case "ControlFlow.ProgramReadOnly":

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

				case "ControlFlow.Task":
					return "oh-hlp:CTCfcFCP/1018";

				default:
					return string.Empty;
			}

			return EditorHelper.GetFormattedCascadedTooltip(tooltip);
		}

		public override long GetAttributeState(string attributeId)
		{
			// Unlisted ids get state 0.
			long attributeState = 0L;

			switch (attributeId)
			{
				case "ControlFlow.ProgramReadOnly":
					attributeState = 13L;
					break;
				case "ControlFlow.AdditionalTasksString":
					attributeState = 1L;
					break;
			}
			return attributeState;
		}

		/// <summary>
		/// Only the two statement icon ids produce a value. The unknown-statement icon is a new
		/// ImageResource from this assembly's grid resource on every call.
		/// </summary>
		public override object GetAttribute(string attributeId)
		{
			object attrib = null;
			switch (attributeId)
			{
				case "StatementIcon":
					if (PropertyContainer != null)
					{
						var propertyAdapter = PropertyContainer["Icon"];
						if (propertyAdapter != null)
						{
							attrib = propertyAdapter.PropertyValue;
						}
					}
					break;
				case "UnknownStatementIcon":
					attrib = new ImageResource(Assembly.GetExecutingAssembly(), "Siemens.Welrator.FunctionCharts.Logic.Common.GridResource", "IconUnknownStatement");
					break;

				default:
					return attrib;
			}
			return attrib;
		}

		public override bool IsAttributeSupported(string attributeId)
		{
			switch (attributeId)
			{
				case "FunctionCharts.Name":
				case "FunctionCharts.Type":
				case "FunctionCharts.Comment":
				case "FunctionCharts.Value":
				case "FunctionCharts.ValueFirstMember":
				case "FunctionCharts.SectionType":
				case "FunctionCharts.Invisible":
				case "FunctionCharts.ForTest":
				case "ControlFlow.Task":
				case "ControlFlow.AdditionalTasksString":
				case "ControlFlow.Statement":
				case "ControlFlow.ProgramReadOnly":
				case "ControlFlow.ProgramType":
				case "ControlFlow.VariableOperand":
					return true;

				default:
					return false;
			}
		}

		public override bool IsStructured
		{
			get
			{
				if (m_Policy == "PolicyTaskSequence")
				{
					return true;
				}
				return false;
			}
		}

		public override IList GetSupportedAttributeValues(string attributeId)
		{
			// Returns an empty array rather than null, so callers always get a list they can
			// enumerate.
			return new string[0];
		}

		public override string GetStringAttribute(string attributeId)
		{
			string attrib;
			switch (attributeId)
			{
				// The program type is always the fixed text "Task".
				case "ControlFlow.ProgramType":
					attrib = "Task";
					break;

				case "ControlFlow.ProgramReadOnly":
				case "FunctionCharts.Name":
				case "FunctionCharts.Type":
				case "FunctionCharts.Comment":
				case "FunctionCharts.Value":
				case "FunctionCharts.ValueFirstMember":
				case "FunctionCharts.SectionType":
				case "FunctionCharts.ForTest":
				case "FunctionCharts.Invisible":
				case "FunctionCharts.Family":
					attrib = null;
					break;

				case "ControlFlow.VariableOperand":
				case "ControlFlow.Statement":
				case "ControlFlow.Task":
				case "ControlFlow.AdditionalTasksString":
					attrib = null;
					break;

				default:
					attrib = "-->attribute '" + attributeId + "' unknown";
					break;
			}

			return attrib;
		}

		/// <summary>
		/// Each call discards the previous collection, even an empty one, and builds a new one
		/// bound to the task with the same policy. Null is passed where StatementGridObject passes
		/// its task watcher.
		/// </summary>
		public override IDomainGridObjectCollection GetChildren(string policy, IDomainGridObjectCollectionContext domainGridContext)
		{
			if(m_Policy == "PolicyTaskSequence")
			{
				if(DomainGridCollection != null )
				{
					DomainGridCollection.Clear();
					DomainGridCollection = null;
				}
				DomainGridCollection = new DomainGridCollection(m_ParentCollection.WorkingContext, m_Policy, m_DomainGridContext, m_DomainGridFactory, null);
				((DomainGridCollectionBase)DomainGridCollection).Context = m_DomainObject;
				return DomainGridCollection;
			}
			return null;
		}


		public override bool IsAttributeReadOnly(string attributeId)
		{
			switch (attributeId)
			{
				case "ControlFlow.Task":
					return true;

				// These ids follow the adapter's own ReadOnly flag. A missing container or adapter
				// makes them read-only.
				case "ControlFlow.VariableOperand":
				case "FunctionCharts.Name":
				case "FunctionCharts.Comment":
				case "FunctionCharts.Value":
				case "FunctionCharts.ValueFirstMember":
				case "FunctionCharts.Invisible":
				case "FunctionCharts.ForTest":
					if (PropertyContainer != null)
					{
						var propertyAdapter = PropertyContainer[attributeId];
						if (propertyAdapter != null)
						{
							return propertyAdapter.ReadOnly;
						}
					}
					return true;
				
				case "ControlFlow.ProgramReadOnly":
					return true;

				case "ControlFlow.Statement":
				case "ControlFlow.ProgramType":
				case "ControlFlow.AdditionalTasksString":
					return true;

				default:
					return true;
			}
		}

		public override void SetStringAttribute(string attributeId, string value)
		{
			SuspendEvents();
			ResumeEvents();
		}

		/// <summary>
		/// The name type is taken from the task's Name, and unknown ids give null.
		/// </summary>
		public override Type GetAttributeType(string attributeId)
		{
			string val = string.Empty;
			bool boolVal = false;
			switch (attributeId)
			{
				case "FunctionCharts.Name":
					return m_DomainObject.Name.GetType();
				case "FunctionCharts.Type":
				case "FunctionCharts.Comment":
				case "FunctionCharts.Value":
				case "FunctionCharts.ValueFirstMember":
				case "FunctionCharts.SectionType":
				case "FunctionCharts.Family":

					return val.GetType();

				case "FunctionCharts.Invisible":
				case "FunctionCharts.ForTest":
					return boolVal.GetType();

				case "Interconnection":
				case "ControlFlow.Statement":
				case "ControlFlow.Task":
				case "ControlFlow.ProgramReadOnly":
				case "ControlFlow.ProgramType":
					return val.GetType();

				default:
					return null;
			}
		}

		#region IDomainAutofill
		/// <summary>
		/// Returns false for every id, including "ControlFlow.Task".
		/// </summary>
		public override bool IsAutofillSupported(string attributeId)
		{
			switch (attributeId)
			{
					case "ControlFlow.Task":
						return false;
			}
			return false;
		}
		#endregion // IDomainAutofill
	}
}
