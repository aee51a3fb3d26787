/*
 * Acts as the grid's row proxy for SimTableGridRow objects. It supplies placeholder adapters for
 * the modify-flag and MonitorBit columns, plus an editable Name column typed as IAddress that is
 * parsed by the tag converter and offers tag auto-completion. Service requests that the proxy does
 * not answer itself are passed on to the real row, if one is attached.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.Common.Presentation.DomainGrid;
using Siemens.Welrator.PlcSim.VariableService;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.VariableService.Tags;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.DomainServices;
using System.Linq;

namespace Siemens.Welrator.PlcSim.SimTable.DomainGrid
{
	public class SimTableGridRowProxy : RowProxy<SimTableGridRow>
	{
		private static readonly List<string> ProxiedAttributes;

		static SimTableGridRowProxy()
		{
			ProxiedAttributes = new List<string>
			{
				"ModifyEnabled",
				"ModifyWarning"
			};
			// Gives ten names in all: the two modify flags plus MonitorBit0 through MonitorBit7.
			ProxiedAttributes.AddRange(Enumerable.Range(0, 8).Select(i => "MonitorBit" + i));
		}

		public SimTableGridRowProxy(SimTableGrid grid)
			: base(grid)
		{
			var proxies = ProxiedAttributes.Select(a => new EmptyRowPropertyAdapterProxy(a));

			var pc = new PropertyContainer();
			foreach (var proxy in proxies)
			{
				pc.Add(proxy);
			}
			TagTypeConverter tagTypeConverter = Ioc.Resolve<TagTypeConverter>();
			var nameProxy = new EmptyRowPropertyAdapterProxy("Name")
			{
				ReadOnly = false,
				Row = this,
				AutoComplete = Ioc.Resolve<TagService>().AutoComplete,
				PropertyType = typeof(IAddress),
				TypeConverter = tagTypeConverter
			};

			pc.Add(nameProxy);
			_PropertyContainer.Add(pc);
		}

		/// <summary>
		/// Field initializers run before the base constructor, so this container exists by the time
		/// any code, including the base class, reads PropertyContainer.
		/// </summary>
		private readonly PropertyContainerComposition _PropertyContainer = new PropertyContainerComposition();

		protected override PropertyContainerComposition PropertyContainer
		{
			get
			{
				return this._PropertyContainer;
			}
		}

		protected override int EmptyRowState
		{
			get
			{
				return 999;
			}
		}

		protected override string GetRowObjectModelType()
		{
			return SimTableRow.FullName;
		}

		protected override SimTableGridRow GetRowBl(ICoreObject co)
		{
			return SimTableGridRow.GetBl(co);
		}

		public override object GetService(Type serviceType)
		{
			if (serviceType.IsInstanceOfType(this))
			{
				return this;
			}
			// Returns null when no real row is attached.
			return this.RealRow?.GetService(serviceType);
		}
	}
}
