// Stand-in for the engineering platform's Siemens.Welrator.Editor (outside host).
namespace Siemens.Welrator.Editor
{
    public partial class Progress_ConsistencyCheck { }
    public partial class UndoRedo_ExecuteTestcase { }
}
