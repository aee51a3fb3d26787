using System.Windows.Forms;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Automation.AutomationInterface
{
    /// <summary>
    /// Reuses the device's existing default CFC partition and creates a new one only when none
    /// exists.
    /// </summary>
    class CfcPartitionCreator : DomainObjectCreator
    {
        protected override bool CreateObjectInternal(AutomationDomainObject parent, IAutomationEnvironment environment, AdapterType adapter, IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, int folderIndex, out AutomationObjectSmartPointer createdObject)
        {
            createdObject = new AutomationObjectSmartPointer();
            createdObject.AddressType = AutomationObjectAddressType.AT_NULL;

            // Ask the device, if it has already one default cfc partition.
            // If yes, this partition is used as default partition for CFC charts.
            IDomainObject partition;
            IDomainObject device = parent.DomainObject.GetRepresentative();

            // No transaction isolation is required for the search here.
            // the resulting ids/pointers will navigate all to the same object regardless a transaction.

            DefaultPartitionHandler partitionHandler = new DefaultPartitionHandler(device);

            // On success the existing partition is wrapped and nothing is created. Otherwise the
            // base creator builds a new partition.
            if (partitionHandler.GetPartition(out partition))
            {
                createdObject = projectManager.ContextObjects.CreateSmartPointer(partition, adapter.Name, adapter.SpecializedType, parent.Handle, project);
                return true;
            }
            else
            {
                // The default partition does not exists. create a new one.
                return base.CreateObjectInternal(parent, environment, adapter,
                   master, targetPredecessor, specializedTypeName,
                   projectManager, project, folderIndex, out createdObject);

            }
        }

    }
}
