/*
 * Locates and marks the default partition of a program's chart. The chart is fetched lazily from
 * the program through a link, and a partition qualifies only when it is the chart's single
 * partition. GetPartition also requires the partition's name attribute to equal DefaultPartition,
 * while MarkPartition writes that name onto the single partition through the command processor.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Automation.AutomationInterface
{
    class DefaultPartitionHandler
    {

        private const string DefaultPartition = "Fh451MYy9JcnAYk";

        private const int RefStateDescription = 5504;
        private const int RefPartitionChart = 10505;
        private const int NameAttribute = 1;

        private readonly IDomainObject m_Program;
        private IDomainObject m_Chart;

        /// <summary>
        /// Fetched on first use. While the link gives null, it is looked up again on each access.
        /// </summary>
        private IDomainObject Chart
        {
            get
            {
                if (m_Chart == null)
                    m_Chart = m_Program.GetLinkedObject(RefStateDescription);
                return m_Chart;
            }
        }

        public DefaultPartitionHandler(IDomainObject program)
        {
            if (program == null)
                throw new System.ArgumentNullException("program");
            m_Program = program;
        }

        public bool GetPartition(out IDomainObject defaultPartition)
        {
            defaultPartition = null;
            var partition = GetVeryFirstPartition();
            if (partition == null)
                return false;

            var partitionName = partition.GetAttribute(NameAttribute).ToString();
            if (!string.Equals(partitionName, DefaultPartition))
                return false;

            defaultPartition = partition;

            return true;
        }

        public bool MarkPartition()
        {
            var defaultPartiton = GetVeryFirstPartition();
            if (defaultPartiton == null)
                return false;

            return RenamePartition(defaultPartiton);
        }

        /// <summary>
        /// Returns null when there is no chart or the chart does not have exactly one partition. So
        /// with two or more partitions, neither GetPartition nor MarkPartition succeeds.
        /// </summary>
        private IDomainObject GetVeryFirstPartition()
        {
            if (Chart == null)
                return null;

            using (var partitions = Chart.GetLinkedObjects(RefPartitionChart))
            {
                if (partitions == null || partitions.Count != 1)
                    return null;

                return partitions[0];
            }
        }

        /// <summary>
        /// Renames through the AutomationInterface.SetAttributes command. Only the name is set in
        /// DomainAttributes, TargetAttributes is null, and any return code other than Success gives
        /// false.
        /// </summary>
        private bool RenamePartition(IDomainObject partition)
        {
            IWorkingContext context = Tools.GetWorkingContext(partition);
            ICommandProcessor commandProcessor = Tools.LoadCommandProcessor(context);

            Dictionary<int, object> attributes = new Dictionary<int, object>();

            ICommand command = commandProcessor.CreateCommand("AutomationInterface.SetAttributes");
            command.CommandObjects = new List<object>() { partition };
            attributes.Add(NameAttribute, DefaultPartition);
            command.Arguments = new NameObjectCollection { { "DomainAttributes", attributes }, { "TargetAttributes", null } };
            command = commandProcessor.Execute(command);
            if (command.CommandResult.ReturnCode != CommandReturnCodes.Success)
                return false;

            return true;
        }
    }
}
