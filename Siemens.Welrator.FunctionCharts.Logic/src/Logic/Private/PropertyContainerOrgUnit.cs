/*
 * Exposes the bindable properties of an organization unit, such as a function or function block,
 * through a static table of adapter factories keyed by property name. CreateAdapter tries that
 * table and then the target container. Many table entries also ask the target container first and
 * fall back to a domain-attribute adapter only when it returns null. Core attribute names are
 * aliases that resolve through the container indexer to the matching FunctionCharts entries, and
 * the last four names are delegated to the object frame.
 */
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections.Generic;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;

using Siemens.Welrator.ES.Interfaces;

using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal class PropertyContainerOrgUnit : PropertyContainerDomain<IDomainObject>
	{
		#region Private Fields

		/// <summary>
		/// Type reuses the name adapter but wraps it read-only, so this key shows the unit's name
		/// and cannot edit it. CreationTime and ModifiedTime convert through a UTC type converter
		/// and, like LastModifiedBy, pass null instead of an undo text. InvisibleBlockParts binds
		/// to the object linked through the IOVarDeclaration relation rather than to the owner.
		/// </summary>
		private static readonly AdapterDictionary<PropertyContainerOrgUnit> s_Adapters = new AdapterDictionary<PropertyContainerOrgUnit>
		{
			{"Siemens.Automation.ObjectFrame.ICoreAttributes.Name", (name, ctr) => ctr["FunctionCharts.Name"]},
			{"Siemens.Automation.ObjectFrame.ICoreAttributes.Comment", (name, ctr) => ctr["FunctionCharts.Comment"]},
			{"Siemens.Automation.ObjectFrame.ICoreAttributes.ModifiedTime", (name, ctr) => ctr["FunctionCharts.ModifiedTime"]},
			{"FunctionCharts.Name", (name, ctr) => ctr.GetNameAdapter(name)},
			{"FunctionCharts.Comment", (name, ctr) => ctr.GetAdapterFromTargetContainer(name) ?? new PropertyAdapterComment(name, ctr.Owner, null, "UndoComment")},
			{"FunctionCharts.CommentInstanceOrType", (name, ctr) => ctr["FunctionCharts.Comment"]},
			{"FunctionCharts.Version", (name, ctr) => ctr.GetAdapterFromTargetContainer(name) ?? new PropertyAdapterDomain(name, ctr.Owner, 4, typeof(string), "UndoVersion")},
			{"FunctionCharts.Author", (name, ctr) => ctr.GetAdapterFromTargetContainer(name) ?? new PropertyAdapterDomain(name, ctr.Owner, 5, typeof(string), "UndoAuthor")},
			{"FunctionCharts.Family", (name, ctr) => new PropertyAdapterDomain(name, ctr.Owner, 5001, typeof(string), "UndoFamily")},
			{"FunctionCharts.Type", (name, ctr) => new ReadOnlyPropertyAdapterWrapper(ctr.GetNameAdapter(name))},

			{"FunctionCharts.BlockTypeComment", (name, ctr) => ctr["FunctionCharts.Comment"]},
			{"FunctionCharts.BlockTypeVersion", (name, ctr) => ctr["FunctionCharts.Version"]},

			{
				"FunctionCharts.CreationTime", (name, ctr) =>
				                               ctr.GetAdapterFromTargetContainer(name) ??
				                               new PropertyAdapterDomainConv(name, ctr.Owner, 6, typeof(DateTime), null, new PeTypeConverter.UtcTypeConverter())
			},
			{
				"FunctionCharts.ModifiedTime", (name, ctr) =>
				                               ctr.GetAdapterFromTargetContainer(name) ?? new PropertyAdapterDomainConv(name, ctr.Owner, 7, typeof(DateTime), null, new PeTypeConverter.UtcTypeConverter())
			},
			{"FunctionCharts.LastModifiedBy", (name, ctr) => ctr.GetAdapterFromTargetContainer(name) ?? new PropertyAdapterDomain(name, ctr.Owner, 8, typeof(string), null)},
			{"FunctionCharts.GeneralHelp", (name, ctr) => new PropertyAdapterConstant(name, ctr.Owner, typeof(string), "oh-hlp:CTCfcFCP/3000")},
			{
				"FunctionCharts.SpecificHelp", (name, ctr) => ctr.GetAdapterFromTargetContainer(name) ??
				                                              new PropertyAdapterObjectInfo(name, ctr.Owner, DomainObjectIds.Common.ObjectInfo.HelpId, typeof(string), null)
			},
			{"FunctionCharts.StatementType", (name, ctr) => ctr.GetStatementTypeAdapter(name)},
			{"FunctionCharts.InvisibleBlockParts", (name, ctr) => new PropertyAdapterInvisibleBlockParts(name, ctr.Owner.GetLinkedObject(DomainObjectIds.OrganizationUnit.Relations.IOVarDeclaration))},
			{"Icon", (name, ctr) => ctr.GetAdapterFromTargetContainer(name) ?? new PropertyAdapterIcon(name, ctr.Owner)},

			{"FinalIcon", GetAdapterFromObjectFrame},
			{"DisplayReadOnly", GetAdapterFromObjectFrame},
			{"Siemens.Automation.ObjectFrame.ICoreAttributes.IsConstant", GetAdapterFromObjectFrame},
			{"Siemens.Automation.ObjectFrame.ICoreAttributes.Protection", GetAdapterFromObjectFrame},
		};

		#endregion

		#region Constructor

		public PropertyContainerOrgUnit(IDomainObject orgUnit)
			: base(orgUnit)
		{
		}

		#endregion

		#region Private Methods

		// === PropertyContainerBase<> ===
		protected override IEnumerable<string> GetNames()
		{
			return s_Adapters.Keys;
		}

		// === PropertyContainerBase<> ===
		protected override IPropertyAdapter CreateAdapter(string name)
		{
			// Table entries take precedence over the target container. Unlike the IO variable
			// container, there is no prefix-based fallback for unknown names.
			return CreateAdapter(s_Adapters, name, this) ?? CreateTargetAdapter(name);
		}

		/// <summary>
		/// Uses the target container's name adapter when there is one, and otherwise edits
		/// attribute 1 as a string with the UndoName undo text. FunctionCharts.Type wraps this same
		/// choice read-only.
		/// </summary>
		private IPropertyAdapter GetNameAdapter(string name)
		{
			IPropertyAdapter adapter = GetAdapterFromTargetContainer(name);
			if (null != adapter)
			{
				return adapter;
			}
			return new PropertyAdapterDomain(name, Owner, 1, typeof(string), "UndoName", true);
		}

		/// <summary>
		/// Resolves the display text once, when the adapter is created. Function blocks and
		/// functions get their own resource strings, and any other object type gets a constant
		/// empty string.
		/// </summary>
		private IPropertyAdapter GetStatementTypeAdapter(string name)
		{
			string strType = string.Empty;
			switch (Owner.GetObjectType().Id)
			{
				case DomainObjectIds.FunctionBlock.Type:
					strType = PropertyResource.GetString("OrganisationUnitFunctionBlock").ToString();
					break;
				case DomainObjectIds.Function.Type:
					strType = PropertyResource.GetString("OrganisationUnitFunction").ToString();
					break;
				default:
					break;
			}
			return new PropertyAdapterConstant(name, Owner, typeof(string), strType);
		}

		#endregion
	}
}
