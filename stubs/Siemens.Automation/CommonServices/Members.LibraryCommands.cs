// Stand-in for the engineering platform's project library (outside host), DCC group: the command that makes a library
// type with its first version in a library folder (ByRefCreateTypePredefinedValuesCommandData: the add-in's type and
// version creators make the core objects, the type in the folder's elements, the version below the type in the type's
// versions), and the library business-logic factories as DLCs (the platform loads them by id and attaches them).
using System.Collections;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Library.CommandHandling;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.CommonServices.Library
{
    public partial interface IVersionCreator
    {
        ICoreObject CreateVersion(ICoreObject typeCoreObject, ICoreContext context, ICreateParams createParams);
    }

    /// <summary>The library commands: a new type with its first version (its default, being its highest).</summary>
    public class LibraryCommands : ServiceDlc, ICommandTarget
    {
        /// <summary>A type's versions (the platform's library model; the version's type is its inverse).</summary>
        public static readonly RelationId TypeVersions = new RelationId(0x62007);

        public bool IsResponsible(ICommand command) => command.CommandID == ByRefCreateTypePredefinedValuesCommandData.CommandId;

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => IsResponsible(command);

        public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.NotUndoable;

        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = new MultiLanguageString("Create library type");
        }

        /// <summary>Makes the type in the folder and its first version; the result's value is the version.</summary>
        public CommandResult Execute(ICommand command)
        {
            var folder = (ICoreObject)command.CommandObjects[0];
            var version = (LibraryVersion)command.Arguments["Version"];
            ICoreObject type = ((Support.Type.ITypeCreator)command.Arguments["TypeCreator"]).CreateType(folder.Context, folder, new CreateParams
            {
                ChildRelationId = DomainModel.FolderData.AggregatedElements,
                Initializer = new Hashtable { { typeof(ICoreAttributes), new Hashtable { { "Name", command.Arguments["TypeName"] } } } },
            });
            ICoreObject versionObject = ((IVersionCreator)command.Arguments["VersionCreator"]).CreateVersion(type, folder.Context, new CreateParams
            {
                ChildRelationId = TypeVersions,
                Initializer = new Hashtable { { typeof(IVersionInfo), new Hashtable { { "Version", new VersionData(version.Major, version.Minor, version.Build, 0) } } } },
            });
            return command.CommandResult = new CommandResult(CommandReturnCodes.Ok, versionObject);
        }
    }
}

namespace Siemens.Automation.CommonServices.Library.Support.Type
{
    public partial interface ITypeCreator
    {
        ICoreObject CreateType(ICoreContext context, ICoreObject targetCoreObject, ICreateParams createParams);
    }

    /// <summary>The library's logic objects are logic objects of their core objects.</summary>
    public partial class ByRefTypeLogicObject : ILogicObject { }
}

namespace Siemens.Automation.CommonServices.Library.Support.Instance
{
    public partial class ByRefInstance : ILogicObject { }
}

namespace Siemens.Automation.ObjectFrame
{
    public partial class ByRefVersionLogicObject : ILogicObject { }

    // the library business-logic factories are DLCs: attached, they know their working context
    public abstract partial class ByRefTypeLogicFactory : CommonServices.ServiceDlc { }

    public abstract partial class ByRefVersionLogicFactory : CommonServices.ServiceDlc { }

    public abstract partial class ByRefInstanceLogicFactory : CommonServices.ServiceDlc { }
}
