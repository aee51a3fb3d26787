/*
 * Exposes a watch table's properties to data binding, matching the trend view container except
 * that its last property reports whether the underlying core object is deleted instead of a time
 * span.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class PropertyContainerWatchTable : PropertyContainerDomain<IDomainObject>
	{
		public PropertyContainerWatchTable(IDomainObject watchTable) : base(watchTable)
		{
		}

		/// <summary>
		/// Each name listed needs a case in CreateAdapter; a name added here without one gets a
		/// null adapter.
		/// </summary>
		protected override IEnumerable<string> GetNames()
		{
			string[] strArray = new string[7];
			strArray[0] = "Siemens.Automation.ObjectFrame.ICoreAttributes.Name";
			strArray[1] = "DisplayReadOnly";
			strArray[2] = "Multiuser.IsMarked";
			strArray[3] = "Status";
			strArray[4] = "Message";
			strArray[5] = "Icon";
			strArray[6] = "FunctionCharts.IsDeleted";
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
					// The name is attribute 1, written with the UndoName undo text.
					return new PropertyAdapterDomain(name, Owner, 1, typeof(string), "UndoName");
				case "DisplayReadOnly":
				case "Multiuser.IsMarked":
				case "Status":
				case "Message":
					return PropertyContainerBase.GetAdapterFromObjectFrame(name, Tools.MapToCoreObject(Owner));
				case "Icon":
					// The icon is a fixed image and cannot be edited.
					return new PropertyAdapterConstant(name, Owner, typeof(ImageResource), SharedResources.GetImage("IconWatchTable"));
				case "FunctionCharts.IsDeleted":
					// The deleted flag is read from the mapped core object, not from a domain
					// attribute.
					return new PropertyAdapterCoreObjectDeleted(name, Tools.MapToCoreObject(Owner));
				}
			}
			return null;
		}
	}
}
