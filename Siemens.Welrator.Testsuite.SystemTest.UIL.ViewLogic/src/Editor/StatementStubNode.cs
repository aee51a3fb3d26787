using Siemens.Automation.CommonServices.TextEditor;

namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes
{
    /// <summary>
    /// The place holder the system test editor's stubbing puts where a statement is still to be
    /// parsed; it carries only the stub's id.
    /// </summary>
    internal class StatementStubNode : StatementNode
    {
        internal StatementStubNode(IPLLogic plLogic, int id)
            : base(plLogic)
        {
            Id = id;
        }

        internal int Id { get; }

        public override bool IsPlaceHolder
        {
            get
            {
                return true;
            }
        }
    }
}
