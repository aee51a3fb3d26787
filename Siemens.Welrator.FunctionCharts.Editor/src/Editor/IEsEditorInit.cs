/*
 * Extends IEsEditor with an Init call taking the chart logic, open argument and frame group, plus
 * a parameterless Initialized call.
 */
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Automation.FrameApplication;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    internal interface IEsEditorInit : IEsEditor
    {
        void Init(IChartLogic chartLogic, object openArgument, IEditorFrameGroup frameGroup);
        void Initialized();
    }
}
