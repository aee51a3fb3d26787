/*
 * Builds a program from the Cfc variants of the variable declaration and the external variable
 * declaration, with a Cfc body, and passes them to the base constructor. When variable access is
 * allowed, browsing "Content" lists the core object's nested programs as domain browsables. Any
 * other relation name goes to the base class.
 */
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	///     Domain implementation for PROGRAM entities.
	/// </summary>
	sealed class ProgramCfc : Program
	{
		#region Constructor

		public ProgramCfc()
			: base(new VarDeclarationCfc(), new ExternalVarDeclarationCfc(), new Cfc())
		{ }

		#endregion    Constructor

		#region Attributes and relation observers

		protected override IBrowsableCollection GetRelatedBrowsables(String[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
		{
			var name = relationNames[0];

			switch (name)
			{
				case "Content":
					{
						if (IsAccessible(AccessArea.Variable))
						{
							// Core browsables are turned into domain browsables by
							// ConvertCoreToDomainBrowsable, and the wrapper applies the filter and
							// sorter.
							var contentCollection = BrowsableHelper.GetRelatedCoreBrowsables(CoreObject, new[] { nameof(DomainObjectIds.Program.Relations.NestedPrograms) }, null, null, null, collectionBehavior);

							return new WrappedBrowsableCollection(contentCollection, BrowsableHelper.ConvertCoreToDomainBrowsable, filter, sorter, WorkingContext);
						}
						// Refused access returns null without falling back to the base class.
						return null;
					}
			}

			return base.GetRelatedBrowsables(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
		}

		#endregion
	}
}
