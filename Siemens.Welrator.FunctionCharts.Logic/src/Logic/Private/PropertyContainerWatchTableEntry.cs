/*
 * Exposes a watch table entry's properties, mostly by forwarding to the variable the entry is
 * linked to. The entry's own name is a fixed value built from that variable's path. All the other
 * names except Icon are looked up in the property container that the variable provides as a
 * service, so reads and edits go to the variable itself.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class PropertyContainerWatchTableEntry : PropertyContainerDomain<IDomainObject>
	{
		public PropertyContainerWatchTableEntry(IDomainObject watchEntry) : base(watchEntry)
		{
		}

		protected override IEnumerable<string> GetNames()
		{
			string[] strArray = new string[10];
			strArray[0] = "Siemens.Automation.ObjectFrame.ICoreAttributes.Name";
			strArray[1] = "Icon";
			strArray[2] = "FunctionCharts.LogicalPath";
			strArray[3] = "FunctionCharts.OnlineValueIgnoreForTest";
			strArray[4] = "FunctionCharts.OfflineValueFirstMember";
			strArray[5] = "FunctionCharts.UnitFirstMember";
			strArray[6] = "FunctionCharts.SectionType";
			strArray[7] = "FunctionCharts.Comment";
			strArray[8] = "FunctionCharts.CommentInstanceOrType";
			strArray[9] = "FunctionCharts.Type";
			return strArray;
		}

		protected override IPropertyAdapter CreateAdapter(string name)
		{
			string item = name;
			if (item != null)
			{
				switch (item)
				{
				case "Siemens.Automation.ObjectFrame.ICoreAttributes.Name":
					// The path is evaluated once, when this adapter is built, and passed in as a
					// fixed value.
					return new PropertyAdapterConstant(name, Owner, typeof(string), PathHelper.GetPath(GetVariable()));
				case "Icon":
					return new PropertyAdapterConstant("Icon", Owner, typeof(ImageResource), SharedResources.GetImage("IconCurveAnalog"));
				case "FunctionCharts.LogicalPath":
				case "FunctionCharts.OnlineValueIgnoreForTest":
				case "FunctionCharts.OfflineValueFirstMember":
				case "FunctionCharts.UnitFirstMember":
				case "FunctionCharts.SectionType":
				case "FunctionCharts.Comment":
				case "FunctionCharts.CommentInstanceOrType":
					// These adapters belong to the variable, so edits through them change the
					// variable; the result is null when the variable offers no property container.
					return GetVariableAdapter(name);
				case "FunctionCharts.Type":
				{
					// Type is also taken from the variable but wrapped so it cannot be edited
					// through the entry; without a variable adapter the property is absent.
					var variableAdapter = GetVariableAdapter(name);
					if (variableAdapter == null)
					{
						return null;
					}
					return new ReadOnlyPropertyAdapterWrapper(variableAdapter);
				}
				}
			}
			return null;
		}

		/// <summary>
		/// The entry's variable is the object linked under relation 70501.
		/// </summary>
		private IDomainObject GetVariable()
		{
			return Owner.GetLinkedObject(70501);
		}

		/// <summary>
		/// The adapter is resolved on every call, so it uses whichever variable is linked at that
		/// moment; a null container gives a null adapter.
		/// </summary>
		private IPropertyAdapter GetVariableAdapter(string name)
		{
			var variable = GetVariable();
			var service = Tools.GetService<IPropertyContainer>((IServiceProvider)variable);
			return service?[name];
		}
	}
}
