/*
 * Supplies a collection filter that keeps only IO assignments with no source chart link, created
 * through a condition that accepts three content type ids.
 */
using Siemens.Automation.FrameApplication.Services;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private;
using Siemens.Welrator.ES.SpecialCollections;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;
using System;

namespace Siemens.Welrator.FunctionCharts.Logic
{
    internal sealed class WiringEditorLocalChartFilter : DomainCollectionFilter
    {
        private WiringEditorLocalChartFilter() { }

        public override bool IsMatch(IDomainObject obj)
        {
            // The cast expects every filtered object to be an IOAssignment; a null SourceChart
            // link on its micro object is what makes it match.
            IOAssignment io = (IOAssignment)obj;
            return io.MicroObject.GetLinkedObject(IOAssignmentData.Relations.SourceChart) == null;
        }

        public sealed class Condition : SpecialCondition
        {
            public Condition() { }

            public override DomainCollectionFilter CreateFilter(IDomainObject anchor, IDomainObjectType contentType)
            {
                // Content types 30, 31 and 32 share the same filter; any other id raises
                // NotSupportedException.
                switch(contentType.Id)
                {
                    case 30:
                    case 31:
                    case 32:
                        return new WiringEditorLocalChartFilter();
                }
                throw new NotSupportedException();
            }
        }
    }
}
