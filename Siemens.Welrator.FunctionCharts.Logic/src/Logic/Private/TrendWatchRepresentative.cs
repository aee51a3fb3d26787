/*
 * Base class for trend-watch objects. Its parent is the Resource mapped from Tools.GetResource. It
 * forwards edits in the Cpu, Socket and SubSystem areas to the target module, and it can move its
 * core object between folders under the system folder. It relays environment-change events from
 * the nearest IRepresentative ancestor to its own subscribers. Relayed events are scheduled
 * through Monitor instead of being raised inside the ancestor's handler.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.BusinessLogic.CommonService.ClipboardHandling;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Exceptions;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;
using Siemens.Welrator.FunctionCharts.TrendWatchModel;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal abstract class TrendWatchRepresentative : DomainObject, IRepresentative, IEnvironmentChangeProvider, IFolderAssociation
	{
		#region Events

		public event EventHandler<EventArgs> EnvironmentChangedEvent
		{
			add
			{
				// The handler is attached to the ancestor only when EventHelper.AddListener
				// returns true.
				if (EventHelper.AddListener( ref m_EnvironmentChanged, value ))
				{
					IRepresentative resource = Parent.Find<IRepresentative>( true );
					((IEnvironmentChangeProvider)resource).EnvironmentChangedEvent += Environment_ChangedEvent;
				}
			}
			remove
			{
				// Detaching may meet an ancestor that is already disposed, and that exception is
				// ignored.
				if (EventHelper.RemoveListener( ref m_EnvironmentChanged, value ))
				{
					try
					{
						IRepresentative resource = Parent.Find<IRepresentative>( true );
						((IEnvironmentChangeProvider)resource).EnvironmentChangedEvent -= Environment_ChangedEvent;
					}
					catch (ObjectDisposedException)
					{
						// nothing to do if parent has already been disposed
					}
				}
			}
		}

		#endregion

		#region Construction and Destruction

		protected TrendWatchRepresentative()
		{
		}

		#endregion

		#region Operations

		public override object GetService( Type serviceType )
		{
			if (serviceType == typeof( IClipboardTarget ))
			{
				return new TrendWatchClipboardTarget( WorkingContext );
			}
			return base.GetService( serviceType );
		}

		public override bool IsDeleteEnabled()
		{
			return true;
		}

		protected override DomainObject ProvideParent()
		{
			// The parent is the Resource domain object mapped from this object's core resource.
			return DomainFactory.Map<Resource>( Tools.GetResource( CoreObject, false ), false );
		}

		public void OnEnvironmentChanged()
		{
			// Raising is deferred through Monitor.ScheduleEvent with null data rather than done
			// directly.
			Monitor.ScheduleEvent( new Action<object>( InvokeEnvironmentChangedEvent ), null );
		}

		// IRepresentative
		public IEsResult OnAccess( AccessArea area, bool forWrite )
		{
			// Access is granted for every area and mode.
			return EsResult.OK;
		}

		public IEsResult OnEdit( AccessArea area, object targetSystemData )
		{
			// Areas other than Cpu, Socket and SubSystem return OK without running an edit.
			if (area == AccessArea.Cpu || area == AccessArea.Socket || area == AccessArea.SubSystem)
			{
				// The cast requires the target system to be a TargetModule.
				TargetModule targetModule = (TargetModule)GetTargetSystem();
				EditHookContext context = new EditHookContext( this, area, targetSystemData );
				return targetModule.OnExecuteEdit( context );
			}
			return EsResult.OK;
		}
		#endregion

		#region IFolderAssociation

		public IEnumerable<string> GetFolderPath()
		{
			// The folder path is taken from the core object's parent.
			return FolderHelper.GetPath( CoreObject.GetParent() );
		}

		void IFolderAssociation.MoveTo( IEnumerable<string> folderPath )
		{
			// The destination folder is resolved from the validated path under the system folder
			// before the move.
			ICoreObject systemFolder = CoreObject.GetSystemFolder( true );
			ICoreObject newFolder = FolderHelper.GetFolder( systemFolder, FolderHelper.ValidatePath( folderPath ), true );
			FolderHelper.MoveToFolder( CoreObject, newFolder );
		}

		#endregion

		#region Implementation

		private void Environment_ChangedEvent( object sender, EventArgs e )
		{
			OnEnvironmentChanged();
		}

		private void InvokeEnvironmentChangedEvent( object data )
		{
			// The check skips raising when no listener is registered.
			if (m_EnvironmentChanged != null)
				m_EnvironmentChanged( this, EventArgs.Empty );
		}

		#endregion

		#region Fields

		private EventHandler<EventArgs> m_EnvironmentChanged;

		#endregion
	}
}
