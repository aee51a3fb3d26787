using System;
using System.IO;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.DataExchange;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Xunit;

namespace FunctionCharts.Tests.Logic
{
    /// <summary>
    /// Job 5, the data-exchange id export: the registration creates the DataExchangeService, which the platform hands
    /// out for its interface; a program's export id is its core object's Guid and resolves back to the program, whose attributes read
    /// through its domain type.
    /// </summary>
    public class DataExchangeTests
    {
        // the CFC program's core type (044 CoreModel.ProgramCfcData)
        private static readonly TypeId s_ProgramCfc = new TypeId(5247030);

        [Fact]
        public void AProgramsExportIdResolvesToTheProgram()
        {
            var host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory,
                Path.Combine(Path.GetTempPath(), "FunctionCharts.Tests", Guid.NewGuid().ToString()));
            var service = host.WorkingContext.DlcResolver.Get<IDataExchangeService>();
            var frame = (IFunctionChartsFrame)host.WorkingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Logic.FunctionChartsFrame");
            ICoreObject core = host.Project.ProjectContext.CreateInstance(host.Project.CoreMeta.GetObjectType(s_ProgramCfc), host.RootObject);
            ((ICoreAttributes)core.GetAttributeSet(typeof(ICoreAttributes))).Name = "P1";
            IDomainObject program = frame.MapToDomainObject(core);

            string exportId = service.GetExportId(program);

            Assert.Equal(core.Guid.ToString("N"), exportId);
            IDomainObject resolved = service.ResolveExportId(program, DomainObjectIds.Program.Type, exportId);
            Assert.Same(program, resolved);
            Assert.Equal("P1", resolved.Name);
            Assert.Null(service.ResolveExportId(program, DomainObjectIds.Program.Type, Guid.NewGuid().ToString("N")));
        }
    }
}
