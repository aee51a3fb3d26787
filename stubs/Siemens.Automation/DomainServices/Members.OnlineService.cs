// Stand-in for the engineering platform's online service (Siemens.Automation.DomainServices, outside host): going online
// and offline. The commands Application.GoOnline and Application.GoOffline on objects connect and disconnect the targets of
// their devices (the core targets in the topmost object below the project's root, e.g. a drive's control unit and drive
// objects); the stand-in reaches every target it is asked for. A connected target is Online, its objects are their own
// online counterparts (the stand-in keeps one model), and the registered online notifications are told (going online, gone
// online, going offline).
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.DomainServices
{
    public partial class StandardOnlineService : ICommandTarget
    {
        public const string s_GoOnline = "Application.GoOnline";
        public const string s_GoOffline = "Application.GoOffline";

        private readonly HashSet<ICoreObject> m_Connected = new HashSet<ICoreObject>();
        private readonly List<IOnlineNotification> m_Notifications = new List<IOnlineNotification>();

        private bool IsConnected(ICoreObject coreObject) => coreObject != null && m_Connected.Contains(coreObject.GetTarget());

        public bool IsResponsible(ICommand command) => command != null && (command.CommandID == s_GoOnline || command.CommandID == s_GoOffline);

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => updateUi.Enabled = Targets(command).Any();

        public CommandResult Execute(ICommand command)
        {
            var targets = Targets(command).Where(t => m_Connected.Contains(t) != (command.CommandID == s_GoOnline)).ToList();
            var collection = new CoreObjectCollection(targets);
            if (command.CommandID == s_GoOnline)
            {
                m_Notifications.ToList().ForEach(n => n.GoingOnline(collection));
                targets.ForEach(t => m_Connected.Add(t));
                targets.ForEach(t => m_Notifications.ToList().ForEach(n => n.GoneOnline(t)));
            }
            else
            {
                m_Notifications.ToList().ForEach(n => n.GoingOffline(collection));
                targets.ForEach(t => m_Connected.Remove(t));
            }
            return command.CommandResult = new CommandResult(CommandReturnCodes.OK);
        }

        /// <summary>The targets of the command objects' devices: the core targets in the topmost object below the project's root.</summary>
        private static IEnumerable<ICoreObject> Targets(ICommand command)
        {
            var objects = (command.CommandObjects?.Cast<object>() ?? Enumerable.Empty<object>())
                .Select(o => o as ICoreObject ?? (o as System.IServiceProvider)?.GetService(typeof(ICoreObject)) as ICoreObject).Where(o => o != null);
            return objects.Select(o => { while (o.GetParent()?.GetParent() != null) o = o.GetParent(); return o; })
                .SelectMany(device => new[] { device }.Concat(((CoreObject)device).Descendants())).Where(t => t.IsTypeOf(CoreTarget.TypeId)).Distinct();
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.NotUndoable;
        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = new MultiLanguageString(command.CommandID == s_GoOnline ? "Go online" : "Go offline");
        }
    }
}
