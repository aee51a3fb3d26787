/*
 * Reacts to changes on sim table rows. Whenever a change touches the IAddress attribute set, the
 * row is handed to the SimTableRowUpdater, which rebuilds its bit rows.
 */
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.Extensions;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.SimTable.BusinessLogic
{
    public class SimTableRowHooks : IBusinessLogicObject, IObjectChangedHook
    {
        public ICoreObject CoreObject { get; set; }

        public void OnObjectChanged(ICoreObject changedObject, ObjectChangedEventArgs change)
        {
            // The single-change form is wrapped in an array so that both overloads share one path.
            OnObjectChanged(changedObject, new[] { change });
        }

        public void OnObjectChanged(ICoreObject changedObject, ObjectChangedEventArgs[] changes)
        {
            SimTableRowUpdater rowUpdater = Ioc.Resolve<SimTableRowUpdater>();
            // Changes to other attribute sets are ignored, and several address changes in one
            // batch still cause only one update.
            if (changes.Any(c => c.AttributeSet.Name == typeof(IAddress).Name))
            {
                rowUpdater.UpdateAddress(changedObject);
            }
        }
    }
}
