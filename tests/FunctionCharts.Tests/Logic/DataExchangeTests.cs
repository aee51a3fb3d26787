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
    /// The data-exchange id export: the registration creates the DataExchangeService, which the platform hands
    /// out for its interface; a program's export id is its core object's Guid and resolves back to the program, whose attributes read
    /// through its domain type.
    /// </summary>
    public class DataExchangeTests
    {
        // the CFC program's core type (044 CoreModel.ProgramCfcData)
        private static readonly TypeId s_ProgramCfc = new TypeId(5247030);

        private readonly IDataExchangeService m_Service;
        private readonly ICoreObject m_Core;
        private readonly IDomainObject m_Program;

        public DataExchangeTests()
        {
            var host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory,
                Path.Combine(Path.GetTempPath(), "FunctionCharts.Tests", Guid.NewGuid().ToString()));
            m_Service = host.WorkingContext.DlcResolver.Get<IDataExchangeService>();
            var frame = (IFunctionChartsFrame)host.WorkingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Logic.FunctionChartsFrame");
            m_Core = host.Project.ProjectContext.CreateInstance(host.Project.CoreMeta.GetObjectType(s_ProgramCfc), host.RootObject);
            ((ICoreAttributes)m_Core.GetAttributeSet(typeof(ICoreAttributes))).Name = "P1";
            m_Program = frame.MapToDomainObject(m_Core);
        }

        [Fact]
        public void AProgramsExportIdResolvesToTheProgram()
        {
            string exportId = m_Service.GetExportId(m_Program);

            Assert.Equal(m_Core.Guid.ToString("N"), exportId);
            IDomainObject resolved = m_Service.ResolveExportId(m_Program, DomainObjectIds.Program.Type, exportId);
            Assert.Same(m_Program, resolved);
            Assert.Equal("P1", resolved.Name);
            Assert.Null(m_Service.ResolveExportId(m_Program, DomainObjectIds.Program.Type, Guid.NewGuid().ToString("N")));
        }

        [Fact]
        public void WhatHasNoExportIdIsNotCreatedAndAParentThatIsNoDomainObjectIsRefused()
        {
            // a type without an export-id strategy, and an id in neither the Guid nor the local-id form
            Assert.Equal((int)ResultCode.OperationNotSupported, m_Service.CreateInstance(m_Program, DomainObjectIds.Environment.Type, m_Core.Guid.ToString("N"), null).Code);
            Assert.Equal((int)ResultCode.OperationNotSupported, m_Service.CreateInstance(m_Program, DomainObjectIds.Program.Type, "no id", null).Code);
            Assert.Null(m_Service.ResolveExportId(m_Program, DomainObjectIds.Environment.Type, m_Core.Guid.ToString("N")));
            Assert.Throws<ArgumentException>(() => m_Service.ResolveExportId(null, DomainObjectIds.Program.Type, m_Core.Guid.ToString("N")));
        }
    }
}
