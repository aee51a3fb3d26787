using System;
using System.IO;
using System.Linq;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Xunit;

namespace FunctionCharts.Tests.Logic
{
    /// <summary>
    /// 044's micro meta model (Meta/MicroModel/FunctionCharts.xml beside PlatformHost), loaded by the
    /// micro-object store over the core types the registration names.
    /// </summary>
    public class MicroModelTests
    {
        [Fact]
        public void ASequencerHoldsItsStepsTransitionsAndJumps()
        {
            var host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "FunctionCharts.Tests", Guid.NewGuid().ToString()));
            var micro = (IMicroContext)host.WorkingContext.DlcManager.Load("Siemens.Automation.MicroFrame.MicroContext");
            IMicroTypeInfo Type(string name) => micro.Meta.GetObjectType("Siemens.Welrator.FunctionCharts.MicroModel." + name);
            // An SFC program and its sequencers are core objects (CoreModel.ProgramSfcData, id 5247033, and its core relation
            // Sequencers); a sequencer's sequence elements are micro objects inside it.
            IMicroObject program = micro.GetMicroObject(host.Project.ProjectContext.CreateInstance(host.Project.CoreMeta.GetObjectType(new TypeId(5247033)), host.RootObject));
            MicroRelationId sequencers = Type("ProgramSfcData").GetRelation("Sequencers").Id;
            IMicroObject sequencer = micro.CreateInstance(program, sequencers, Type("SequencerData").Id);
            MicroRelationId elements = Type("SequencerData").GetRelation("Elements").Id;
            IMicroObject step = micro.CreateInstance(sequencer, elements, Type("StepData").Id);
            micro.CreateInstance(sequencer, elements, Type("TransitionData").Id);
            IMicroObject branch = micro.CreateInstance(sequencer, elements, Type("JumpBranchData").Id);
            IMicroObject jump = micro.CreateInstance(branch, Type("JumpBranchData").GetRelation("Jumps").Id, Type("JumpData").Id);
            jump.AddLink(Type("JumpData").GetRelation("TargetStep").Id, step);

            Assert.Equal(sequencer, program.GetLinkedObjects(sequencers).Single());
            Assert.True(sequencer.IsHost);
            Assert.Equal(3, sequencer.GetLinkedObjects(elements).Count);
            Assert.True(step.IsTypeOf(Type("SequenceElementData").Id));
            Assert.Equal(jump, step.GetLinkedObjects(Type("StepData").GetRelation("TargetingJumps").Id).Single());
            // A sequencer hosts no interface variables.
            Assert.Throws<ArgumentException>(() => micro.CreateInstance(sequencer, elements, Type("IOVariableData").Id));
        }
    }
}
