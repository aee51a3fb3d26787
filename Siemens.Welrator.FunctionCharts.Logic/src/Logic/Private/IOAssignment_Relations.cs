/*
 * Declares the four relations of an assignment, each bound to its relation id by the Implements
 * attribute and mapped to a micro model relation. Ids 30501 and 30502 map to the source and sink
 * chart relations and pass the extra arguments 12 and false. Ids 30503 and 30504 map to the source
 * and sink expression relations.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
internal abstract partial class IOAssignment
{
    /// <summary>
    /// Builder.PostPersist fills it with the source unit's body, while Copy sets the micro
    /// SourceChart link directly.
    /// </summary>
    [Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements(30501)]
    private sealed class SourceCfcRelation : DomainRelation
    {
        public override RelationDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
        {
            return new MicroRelationAccess(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Relations.SourceChart, 12, false);
        }
    }

    [Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements(30502)]
    private sealed class SinkCfcRelation : DomainRelation
    {
        public override RelationDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
        {
            return new MicroRelationAccess(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Relations.SinkChart, 12, false);
        }
    }

    /// <summary>
    /// Unlike the chart relations, the expression relations pass no extra arguments.
    /// </summary>
    [Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements(30503)]
    private sealed class SourceExpressionRelation : DomainRelation
    {
        public override RelationDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
        {
            return new MicroRelationAccess(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Relations.SourceExpression);
        }
    }

    [Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements(30504)]
    private sealed class SinkExpressionRelation : DomainRelation
    {
        public override RelationDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
        {
            return new MicroRelationAccess(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Relations.SinkExpression);
        }
    }
}
}
