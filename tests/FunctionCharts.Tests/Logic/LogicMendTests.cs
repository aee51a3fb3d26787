using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.DomainServices;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Xunit;

namespace FunctionCharts.Tests.Logic
{
    /// <summary>
    /// The chart logic's grid rows and lookups on a chart of the DCC target (made behind the licence, as in FolderTests):
    /// a row's dispose, the property page's domain-grid tabs, a grid's lookup, a program-sequence grid's rebuild and an interface's
    /// lookup by variable kind.
    /// </summary>
    [Collection("WinForms")]
    public class LogicMendTests
    {
        private readonly PlatformHost.Host m_Host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "FunctionCharts.Tests", Guid.NewGuid().ToString()));
        private readonly IDomainObject m_Resource;
        private readonly IDomainObject m_Program;
        private readonly IDomainObject m_Input;

        public LogicMendTests()
        {
            m_Host.Run("Siemens.MC.Drives.Acx.AddDrive name=Drive_1 driveObjects:strings=Servo_1");
            var frame = (IFunctionChartsFrame)m_Host.WorkingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Logic.FunctionChartsFrame");
            IDomainObject resource = m_Resource = frame.CreateResource(m_Host.Find("Drive_1/Servo_1"), "SinamicsTarget", null).Object;
            ICreationResult created = resource.GetLinkedObject(DomainObjectIds.Resource.Relations.Declarations).CreateChild(new OrganizationUnitParams(DomainObjectIds.Program.Type)
                { [DomainObjectIds.Program.Attributes.Name] = "Chart_1", Body = new ObjectParams(DomainObjectIds.Cfc.Type) });
            Assert.True(created.IsOK, created.ToString());
            m_Program = created.Object;
            var input = new IOVariableParams();
            input[DomainObjectIds.IOVariable.Attributes.Name] = "IN";
            input[DomainObjectIds.IOVariable.Attributes.SectionType] = SectionType.VarInput;
            input[DomainObjectIds.IOVariable.Attributes.DataType] = IecDataType.REAL;
            created = Interface.CreateChild(input);
            Assert.True(created.IsOK, created.ToString());
            m_Input = created.Object;
        }

        private IDomainObject Interface => m_Program.GetLinkedObject(DomainObjectIds.Program.Relations.IOVarDeclaration);

        /// <summary>Find 9: a row that is disposed lets go of its parent row and leaves it in place.</summary>
        [Fact]
        public void ADisposedRowLeavesItsParentRow()
        {
            var parent = new Row(null);
            var child = new Row(parent);
            child.Dispose();
            Assert.False(parent.Deleted);
            Assert.Null(child.ParentItem);
        }

        /// <summary>
        /// Find 10: a property page with two domain-grid tabs keeps the first tab's grid when it makes the second. The page is
        /// the logic's own and the property view stand-in builds no tabs, so the page's tab builder is called as the property
        /// view calls it for each domain-grid tab of a page definition.
        /// </summary>
        [Fact]
        public void APropertyPageKeepsTheGridOfItsFirstTab()
        {
            Type pageType = typeof(Tools).Assembly.GetType("Siemens.Welrator.FunctionCharts.Logic.Private.CustomPropertyPage");
            var page = (IDlc)Activator.CreateInstance(pageType);
            page.Attach(m_Host.WorkingContext);
            var first = new CustomLayoutUserControl { Text = "First" };
            var second = new CustomLayoutUserControl { Text = "Second" };
            pageType.GetMethod("CreateDomainGrid").Invoke(page, new object[] { first });
            pageType.GetMethod("CreateDomainGrid").Invoke(page, new object[] { second });
            Control grid = first.Controls.Cast<Control>().Single();
            Assert.False(grid.IsDisposed);
            Assert.False(second.Controls.Cast<Control>().Single().IsDisposed);
            page.Detach();
        }

        /// <summary>Find 11: a struct-variables grid on a chart's input looks up a model object that is none of its rows as no row.</summary>
        [Fact]
        public void AStructVariablesGridLooksUpAnObjectThatIsNoRowAsNone()
        {
            var factory = (DomainGridFactoryBase)m_Host.WorkingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Logic.DomainGridFactory");
            IDomainGridObjectCollection rows = factory.GetRootItems(m_Input, "StructVariables", null);
            rows.ExecuteQuery();
            Assert.Equal(1, rows.Count);
            Assert.Null(rows.Lookup(m_Program));
        }

        /// <summary>
        /// Find 67: the resource's block-type grid, whose blocks hold the chart before two block types, looks up each block
        /// type as its own row.
        /// </summary>
        [Fact]
        public void ABlockTypeGridLooksUpEachTypeAsItsOwnRowBehindAChart()
        {
            IDomainObject declarations = m_Resource.GetLinkedObject(DomainObjectIds.Resource.Relations.Declarations);
            IDomainObject[] types = new[] { "Scale", "Limit" }.Select(name =>
            {
                var type = new OrganizationUnitParams(DomainObjectIds.FunctionBlock.Type) { IOVariables = new List<ObjectParams>() };
                type[DomainObjectIds.FunctionBlock.Attributes.Name] = name;
                ICreationResult made = declarations.CreateChild(type);
                Assert.True(made.IsOK, made.ToString());
                return made.Object;
            }).ToArray();
            var factory = (DomainGridFactoryBase)m_Host.WorkingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Logic.DomainGridFactory");
            IDomainGridObjectCollection rows = factory.GetRootItems(m_Resource, "BlockInstances", null);
            rows.ExecuteQuery();
            Assert.Equal(2, rows.Count);
            foreach (IDomainObject type in types)
                Assert.Equal(type, ((DomainGridObjectBase)rows.Lookup(type))?.DomainObject);
            Assert.Null(rows.Lookup(m_Program));
        }

        /// <summary>
        /// Find 69: a chart's program-sequence grid that its statements rebuild after a change without hints shows an
        /// included program as the program row the query made.
        /// </summary>
        [Fact]
        public void AProgramSequenceGridRebuiltWithoutHintsKeepsAnIncludedProgramsRow()
        {
            ICreationResult created = m_Program.GetLinkedObject(DomainObjectIds.Program.Relations.Body).CreateChild(new StatementParams(DomainObjectIds.ProgramInclusion.Type));
            Assert.True(created.IsOK, created.ToString());
            var factory = (DomainGridFactoryBase)m_Host.WorkingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Logic.DomainGridFactory");
            IDomainGridObjectCollection rows = factory.GetRootItems(m_Program, "PolicyProgramSequence", null);
            rows.ExecuteQuery();
            Assert.Equal(1, rows.Count);
            Type queried = rows[0].GetType();
            object program = ((DomainGridObjectBase)rows[0]).DomainObject;
            rows.GetType().GetMethod("OnDynamicCollectionChangedEvent", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(rows, new object[] { null, new DomainObjectCollectionChangedEventArgs() });
            Assert.Equal(1, rows.Count);
            Assert.Equal(queried, rows[0].GetType());
            Assert.Equal(program, ((DomainGridObjectBase)rows[0]).DomainObject);
        }

        /// <summary>Find 12: a chart's interface looks up its first variable of the kind asked for.</summary>
        [Fact]
        public void AnInterfaceLooksUpAVariableByItsKind()
        {
            Assert.Equal("IN", Interface.LookupChild(null, VariableKind.User)?.Name);
        }

        /// <summary>A grid row with a parent row, its attributes empty; it notes its Delete.</summary>
        private sealed class Row : DomainGridObjectBase
        {
            public Row(IDomainGridObject parent) : base(null, null, parent, null, null, null) { }

            public bool Deleted { get; private set; }

            public override void Delete() => Deleted = true;
            public override string GetTooltip(string attributeId) => null;
            public override long GetAttributeState(string attributeId) => 0;
            public override object GetAttribute(string attributeId) => null;
            public override bool IsAttributeSupported(string attributeId) => false;
            public override IList GetSupportedAttributeValues(string attributeId) => null;
            public override string GetStringAttribute(string attributeId) => null;
            public override bool IsAttributeReadOnly(string attributeId) => true;
            public override void SetStringAttribute(string attributeId, string value) { }
            public override Type GetAttributeType(string attributeId) => null;
        }
    }
}
