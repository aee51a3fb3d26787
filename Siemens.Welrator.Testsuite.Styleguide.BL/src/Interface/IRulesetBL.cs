using System;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Interface
{
    /// <summary>
    /// The styleguide's ruleset business logic, the area the ruleset workflows belong to.
    /// </summary>
    public interface IRulesetBL
    {
    }

    /// <summary>
    /// Names a workflow by its id and the business logic area it belongs to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class WorkflowInfoAttribute : Attribute
    {
        internal WorkflowInfoAttribute(string workflowId, Type businessLogic)
        {
            WorkflowId = workflowId;
            BusinessLogic = businessLogic;
        }

        internal string WorkflowId { get; }

        internal Type BusinessLogic { get; }
    }
}
