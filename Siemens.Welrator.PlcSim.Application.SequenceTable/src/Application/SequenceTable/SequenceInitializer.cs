/*
 * Business logic attached to a sequence core object. On initialization it adds three default rows
 * in order: a start row, a set-to-value row at time 0 and a stop row. It then resets the played
 * status and creates a trigger instance for the sequence. Deletion is allowed only while the
 * sequence's playback controller reports that it is stopped. GetService returns this object for
 * any type it can be assigned to and otherwise forwards the request to the core object's services.
 */
using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Sequence;
using Siemens.Welrator.PlcSim.Sequence.Model;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable
{
	internal class SequenceInitializer : IBusinessLogicObject, IServiceProvider, IInitializeHook, ICoreHook, ICanDeleteHook
	{
		public ICoreObject CoreObject { get; set; }

		public bool OnCanDelete(ICoreObject objectToDelete, IDeleteContext deleteContext)
		{
			return objectToDelete.GetBl<PlaybackController>("PlcSim.Sequence.PlaybackController").IsStopped();
		}

		public void OnInitialize(ICoreObject sequenceCoreObject, IInitializeParams initParams)
		{
			// InitRows creates rows under the CoreObject property, so that property must be set
			// before this hook runs.
			InitRows();
			SequenceStartupConfigSetter.ResetPlayedStatus(sequenceCoreObject);
			Trigger.CreateInstance(sequenceCoreObject.Context, sequenceCoreObject);
		}

		public object GetService(Type serviceType)
		{
			if (serviceType.IsAssignableFrom(GetType()))
			{
				return this;
			}
			return CoreObject.GetCoreService(serviceType);
		}

		private DomainGrid.SequenceGridRow CreateGridRow(ActionType actionType)
		{
			// Each row is created under this sequence's core object and context, and its action is
			// set before the grid wrapper is fetched.
			ICoreObject sequenceRow = SequenceRow.CreateInstance(CoreObject.Context, CoreObject);
			sequenceRow.GetAttributes<ISequenceRow>().Action = actionType;
			return DomainGrid.SequenceGridRow.GetBl(sequenceRow);
		}

		private void InitRows()
		{
			CreateGridRow(ActionType.Start_Sequence).SetAttribute("Action", ActionType.Start_Sequence);
			CreateGridRow(ActionType.Set_to_Value).SetTime(0);
			// The row is created with Start_Sequence, and its "Action" attribute is then set to
			// Stop_Sequence.
			CreateGridRow(ActionType.Start_Sequence).SetAttribute("Action", ActionType.Stop_Sequence);
		}
	}
}
