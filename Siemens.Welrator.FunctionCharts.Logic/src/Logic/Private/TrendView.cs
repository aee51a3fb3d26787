/*
 * Implements the trend view object on top of TrendWatchRepresentative. It creates axis children
 * through its Axes relation and persists new instances as aggregated elements of a folder. It
 * declares a Name attribute with a resource-based preset and a TimeSpan attribute limited to
 * 1..600.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.BusinessLogic.CommonService.ClipboardHandling;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Exceptions;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Welrator.FunctionCharts.Targets;
using Siemens.Welrator.FunctionCharts.TrendWatchModel;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class TrendView : TrendWatchRepresentative
	{
		#region Construction and Destruction

		public TrendView()
		{
		}

		#endregion

		public override DomainBuilder GetChildBuilder( ObjectParams objectParams )
		{
			switch (objectParams.TypeId)
			{
				case DomainObjectIds.Axis.Type:
					// New axes are attached through the Axes relation.
					return new Axis.Builder( objectParams, this, DomainObjectIds.TrendView.Relations.Axes );

				default:
					return base.GetChildBuilder( objectParams );
			}
		}

		protected override IPropertyContainer CreatePropertyContainer()
		{
			return new PropertyContainerTrendView( this );
		}

		public sealed class Builder : DomainBuilder
		{
			public Builder( ObjectParams objectParams, DomainObject parent, int aggregationId )
				: base( objectParams, parent, aggregationId, AttributeMode.Init )
			{
			}

			public override IEsResult CreateDomainObject( CreateHookContext hookContext )
			{
				return InitDomainObject( new TrendView(), hookContext );
			}

			/// <summary>
			/// Persisting places the new core object in a folder first, then binds it to this
			/// domain object and writes its data.
			/// </summary>
			protected override void PersistInstance( DomainImplementation implementation, object instanceId )
			{
				// aggregate instance
				ICoreObject folder = ObjectParams.FolderParams as ICoreObject;
				// If FolderParams is not a folder core object, it is treated as a path of names.
				// That path is validated and resolved under the parent's system folder.
				if (folder == null || folder.IsTypeOf( FolderData.TypeId ) == false)
				{
					folder = Parent.CoreObject.GetSystemFolder( true );
					folder = FolderHelper.GetFolder( folder, FolderHelper.ValidatePath( ObjectParams.FolderParams as IEnumerable<string> ), true );
				}

				CreateParams createParams = instanceId.GetCreateParams();
				ICoreObject instance = folder.CreateCoreObject( FolderData.AggregatedElements, TrendViewData.TypeId, createParams );
				// Business logic is attached to the new core object before ApplyData stores the
				// implementation's data on it.
				DomainFactory.SetBusinessLogic( instance, DomainObject );

				// store data
				DomainObject.ApplyData( implementation, instance );
			}
		}

		[Implements( DomainObjectIds.TrendView.Attributes.Name )]
		private sealed class NameAttribute : NameAttributeBase
		{
			public override AccessArea Area
			{
				// The name belongs to the Cpu access area.
				get { return AccessArea.Cpu; }
			}

			protected override string GetPreset( AttributeContext context )
			{
				// The preset is the resource text with "_1" appended.
				return SharedResources.GetString( "NameNewTrendView" ) + "_1";
			}

			public override AttributeDataAccess CreateDataAccess( IWorkingContext workingContext )
			{
				return new CoreAttributeAccess( workingContext, typeof( ICoreAttributes ), "Name" );
			}
		}

		[Implements( DomainObjectIds.TrendView.Attributes.TimeSpan )]
		private sealed class TimeSpanAttribute : DomainAttribute
		{
			public override object DefaultValue
			{
				// The default of 2 lies inside the accepted range 1..600.
				get { return 2; /* min */ }
			}

			public override IEsResult ValidateValue( AttributeContext context, object value )
			{
				// Values such as 0 or 601 fall outside 1..600 and are rejected.
				return SetValueInRange( context, value, 1, 600 );
			}

			public override AttributeDataAccess CreateDataAccess( IWorkingContext workingContext )
			{
				return new CoreAttributeAccess( workingContext, typeof( ITrendViewAttributes ), "TimeSpan" );
			}
		}

		[Implements( DomainObjectIds.TrendView.Relations.Axes )]
		private sealed class AxesRelation : DomainRelation
		{
			public override RelationDataAccess CreateDataAccess( IWorkingContext workingContext )
			{
				// The relation is backed by TrendViewData.Axes.
				return new CoreRelationAccess( TrendViewData.Axes );
			}
		}
	}
}
