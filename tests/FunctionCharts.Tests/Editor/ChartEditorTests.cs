using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.FrameApplication;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Xunit;

namespace FunctionCharts.Tests.Editor
{
    /// <summary>
    /// A chart editor on a chart of the DCC target system. Through PlatformHost a new chart on a drive object
    /// (FunctionCharts.AddNewChart, the portal's NewChartDlc) is offered only where the target system accepts it, and
    /// SinamicsTarget.ValidateSystem asks the licence, which the licence stand-in refuses; opening a chart asks the same.
    /// Behind the check, the chart is created and opened as NewChartDlc.CreateChart and EsEditorSnapIns.OpenEditor do it
    /// after the grant (the chart editor view of EditorViews.xml, shown in an editor frame group, initialised with the
    /// chart's logic).
    /// </summary>
    [Collection("WinForms")]
    public class ChartEditorTests
    {
        private readonly PlatformHost.Host m_Host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "FunctionCharts.Tests", Guid.NewGuid().ToString()));

        public ChartEditorTests() => m_Host.Run("Siemens.MC.Drives.Acx.AddDrive name=Drive_1 driveObjects:strings=Servo_1");

        [Fact]
        public void ANewChartOnADriveObjectEndsInTheLicenceMessage()
        {
            string output = m_Host.Run("FunctionCharts.AddNewChart @Drive_1/Servo_1");
            Assert.Contains("result: Failed", output);
            Assert.Contains("No valid licence for SINAMICS DCC", output);
            Assert.DoesNotContain("tree:", output);
        }

        [Fact]
        public void BehindTheLicence_ANewChartOpensInTheChartEditorOverTheKernel()
        {
            var frame = (IFunctionChartsFrame)m_Host.WorkingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Logic.FunctionChartsFrame");
            IDomainObject resource = frame.CreateResource(m_Host.Find("Drive_1/Servo_1"), "SinamicsTarget", null).Object;
            ICreationResult created = resource.GetLinkedObject(DomainObjectIds.Resource.Relations.Declarations).CreateChild(
                new OrganizationUnitParams(DomainObjectIds.Program.Type) { [DomainObjectIds.Program.Attributes.Name] = "Chart_1", Body = new ObjectParams(DomainObjectIds.Cfc.Type) });
            Assert.True(created.IsOK, created.ToString());
            IDomainObject body = created.Object.GetLinkedObject(DomainObjectIds.Program.Relations.Body);
            var chartLogic = Tools.GetService<IChartLogic>(body);
            // CanBeOpened, once the target system has accepted the chart, unlocks an unprotected chart.
            ((IChartAccessControl)chartLogic).GrantAccess();

            IEditorFrameGroup group = ((IViewManager)m_Host.WorkingContext.DlcManager.Load("Siemens.Automation.FrameApplication.ViewManager")).CreateEditorFrameGroup();
            group.BeginInit();
            var editor = (IEsEditorInit)((IViewFrame)group.Show("Siemens.Welrator.FunctionCharts.Editor.EsEditor", body)).View;
            editor.Init(chartLogic, null, group);
            group.EndInit();
            editor.Initialized();

            Assert.Same(chartLogic, editor.ChartLogic);
            // The chart editor shows the new chart (its first partition, between its margins) in the CFC editor kernel (018).
            CfcEditor cfc = Controls((Control)editor).OfType<CfcEditor>().Single();
            Assert.True(cfc.Visible && cfc.FindForm() != null);
            var shown = cfc.Editor.GetAccessibilityObject();
            Assert.Equal("Chart_1", shown.Name);
            Assert.Equal(new[] { "Margin-0-L", "Margin-0-R" }, Enumerable.Range(0, shown.GetChildCount()).Select(i => shown.GetChild(i).Name));
            group.Close();
        }

        private static IEnumerable<Control> Controls(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
    }
}
