/*
 * Fills the tag tree from a command's arguments: Execute builds one compound type with an INT
 * member per argument, named by the argument and placed at the byte its value gives, makes it the
 * configured types' only entry, and hands TagTree's non-public Set a single memory area of that
 * type. Attach keeps the working context; the other lifecycle members do nothing.
 */
using System.Collections.Generic;
using System.Reflection;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload;

namespace PlcSimAddin.Tests
{
    /// <summary>
    /// The controller's tags as an upload gives them to the add-in, in PlatformHost's process (PlcSimTaskCard.addin.xml beside
    /// the tests registers it): "PlcSimAddin.Tests.Tags &lt;name&gt;=&lt;byte&gt; ..." makes each name a marker word (INT) at
    /// that byte, the tag tree's content (the controller stand-in has no tags to upload).
    /// </summary>
    public class Tags : IDlc, ICommandTarget
    {
        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName => GetType().FullName;
        public PreDetachResults CanUnload { get; }

        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return true;
        }

        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { }
        public IDlc Clone(IWorkingContext workingContext) => null;

        public CommandResult Execute(ICommand command)
        {
            // The same TypeRefId keys the configured types and names the area's type below, tying
            // the area to these members.
            var markers = new CompoundType { TypeRefId = 0x0a2a };
            foreach (string name in command.Arguments.Keys)
            {
                var member = new ScalarMember();
                // The value must parse as a decimal uint, so "Level=4" makes a word Level at byte
                // 4, while a non-number throws out of Execute.
                member.SetOmsMember(new Word(name, uint.Parse((string)command.Arguments[name])));
                markers.Members.Add(member);
            }
            // A new dictionary holding only this type, so words from an earlier run of the command
            // are not in it.
            Ioc.Resolve<ConfiguredTypes>().Types = new Dictionary<uint, CompoundType> { { markers.TypeRefId, markers } };
            var areas = new List<OmsTagArea> { new OmsTagArea(markers.TypeRefId, new ControllerArea(Area.Memory, -1, "")) };
            // Set is non-public and reached by reflection on the container's TagTree, with the
            // area list as its one argument.
            typeof(TagTree).GetMethod("Set", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Ioc.Resolve<TagTree>(), new object[] { areas });
            return new CommandResult(CommandReturnCodes.Ok);
        }

        public bool IsResponsible(ICommand command) => command.CommandID == "PlcSimAddin.Tests.Tags";
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => true;
        public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.NonUndoable;
        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = null;
        }

        // a member of the marker area's type: an INT at its byte
        private class Word : IPlainMember, IScalar, IDataType
        {
            public Word(string name, uint offset)
            {
                Name = name;
                // Absolute holds the byte offset given to the command.
                Offset = new MemberOffset { Absolute = offset };
            }

            public string Name { get; }
            public bool HmiAccessible => true;
            public SoftDataType Sdt => SoftDataType.DT_INT;
            public MemberOffset Offset { get; }
            public bool IsClassic => true;
            public bool IsRetain => false;
        }
    }
}
