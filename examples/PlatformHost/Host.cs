// PlatformHost: does the engineering platform's part for the add-in parts, over the platform stand-in
// (stubs/Siemens.Automation). It reads the registration files (*.addin.xml) beside it, registers their DLCs and command
// targets, creates the working context and a project, then runs commands:
//     <commandId> [name=value ...] [name:type=value ...] [@<object path or name> ...]
// and prints the command result, the feedback messages, the project's object tree where the command changed it and
// the files it wrote.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.UserProjectManagement.BL.PrimaryProject;

namespace PlatformHost
{
    public class Host
    {
        private readonly List<(string Id, string Dlc, string ObjectType)> m_CommandDlcs = new List<(string, string, string)>();
        private readonly List<string> m_Feedback = new List<string>();
        private readonly Queue<string> m_Answers = new Queue<string>();
        private int m_Accepts;
        private readonly Queue<Siemens.Automation.CommonServices.FeedbackService.ConfirmationResult> m_Confirmations = new Queue<Siemens.Automation.CommonServices.FeedbackService.ConfirmationResult>();
        // The display strategies of a message that is a message box or dialog (its caller reads the user's answer).
        private const DisplayStrategy MessageBoxes = DisplayStrategy.AddAndWaitUntilReleased | DisplayStrategy.Dialog | DisplayStrategy.MessageBox | DisplayStrategy.MessageBoxOnly
            | DisplayStrategy.Messagebox | DisplayStrategy.Modal | DisplayStrategy.MsgBoxIfActive | DisplayStrategy.MsgBoxWithOptionalXf3 | DisplayStrategy.Popup
            | DisplayStrategy.SynchronousConfirmationDialog | DisplayStrategy.YesNoCancel | DisplayStrategy.Yes_No;
        private readonly HashSet<IPropertyAdapter> m_Shown = new HashSet<IPropertyAdapter>();
        private CommandProcessor m_Processor;
        // the host started last: its script answers the dialogs (a process may start several, one after another), through
        // one timer per thread
        private static Host s_Latest;
        [ThreadStatic] private static System.Windows.Forms.Timer s_Dialogs;

        public string Folder { get; private set; }
        public WorkingContext WorkingContext { get; private set; }
        /// <summary>The view working context beside it (a child that sees the platform services loaded in WorkingContext).</summary>
        public WorkingContext ViewContext { get; private set; }
        /// <summary>The project open in the working context (the project commands may close it and open another).</summary>
        public CorePersistence Project => WorkingContext.DlcManager.Load("Siemens.Automation.ObjectFrame.CorePersistence") is CorePersistence project && project.IsOpen ? project : null;
        public ICoreObject RootObject => Project?.ProjectContext.EnvironmentRootObject;

        /// <summary>
        /// Registers every *.addin.xml of the folder (or, given addIns, Platform.addin.xml and the named ones, e.g. "PlcSim"),
        /// then opens the working context and a project in projectFolder.
        /// </summary>
        public static Host Start(string folder, string projectFolder = null, params string[] addIns)
        {
            var host = s_Latest = new Host { Folder = Path.GetFullPath(folder) };
            // The platform's UI thread: with a display, work posted to it runs after each command.
            if (Environment.GetEnvironmentVariable("DISPLAY") != null && !(System.Threading.SynchronizationContext.Current is System.Windows.Forms.WindowsFormsSynchronizationContext))
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Windows.Forms.WindowsFormsSynchronizationContext());
            }
            if (Environment.GetEnvironmentVariable("DISPLAY") != null && s_Dialogs == null)
            {
                // The user's part in a dialog: each modal window is reported by its caption and closed unanswered; a file
                // dialog takes the file name a script's "answer <file>" line gave it (a relative name is in the working folder);
                // another dialog is left with OK (its accept button) as shown, once for each "accept" line.
                // Mono's file dialog opens in the folder it was last left in, or on the desktop once that folder is gone, and
                // takes no file name while the folder it shows doesn't exist: a machine without a desktop folder gets one.
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
                var dialogs = s_Dialogs = new System.Windows.Forms.Timer { Interval = 50 };
                dialogs.Tick += (sender, e) =>
                {
                    // the topmost first (a file dialog's own message box before the dialog)
                    foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Modal).Reverse().Take(1).ToList())
                    {
                        s_Latest.m_Feedback.Add("dialog: " + form.Text);
                        var fileName = FileNameBox(form);
                        if (fileName != null && s_Latest.m_Answers.Count > 0 && form.AcceptButton != null)
                        {
                            fileName.Text = s_Latest.m_Answers.Dequeue();
                            s_Latest.m_Feedback.Add("answer: " + fileName.Text);
                            // clicked from the message loop, so a message box the dialog opens meets this timer again
                            form.BeginInvoke((System.Action)form.AcceptButton.PerformClick);
                        }
                        else if (fileName == null && s_Latest.m_Accepts > 0 && form.AcceptButton != null)
                        {
                            // a dialog a script's "accept" line leaves with OK, as it is shown
                            s_Latest.m_Accepts--;
                            s_Latest.m_Feedback.Add("accept: " + form.Text);
                            form.BeginInvoke((System.Action)form.AcceptButton.PerformClick);
                        }
                        else
                        {
                            form.Close();
                        }
                    }
                };
                dialogs.Start();
            }
            var startDlcs = new List<KeyValuePair<string, string>>();
            var settings = new List<XElement>();
            var types = new List<XElement>();
            foreach (string file in Directory.GetFiles(host.Folder, "*.addin.xml").OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => addIns == null || addIns.Length == 0 || addIns.Concat(new[] { "Platform" }).Contains(Path.GetFileName(f).Replace(".addin.xml", string.Empty))))
            {
                foreach (XElement element in XDocument.Load(file).Root.Elements())
                {
                    string id = (string)element.Attribute("id"), type = (string)element.Attribute("type"), dlc = (string)element.Attribute("dlc");
                    if (element.Name == "Setting" || element.Name == "Type" || element.Name == "Relation")
                    {
                        (element.Name == "Setting" ? settings : types).Add(element);
                    }
                    else if (element.Name == "Folder" && !Siemens.Automation.DomainServices.FolderService.FolderService.Folders.Any(f => f.Id == id))
                    {
                        Siemens.Automation.DomainServices.FolderService.FolderService.Folders.Add(new Siemens.Automation.DomainServices.FolderService.CoreFolderMeta { Id = id,
                            ObjectType = (string)element.Attribute("objectType"), Subfolder = (string)element.Attribute("subfolder"), SnapIn = (string)element.Attribute("snapIn"), Browsing = (string)element.Attribute("browsing") });
                    }
                    else if (element.Name == "Browser")
                    {
                        Siemens.Automation.FrameApplication.BrowsableGridSupport.StandardColumnSupport.BrowserColumns[id] = element.Elements("Column").Select(column => (string)column.Attribute("name")).ToList();
                        // a browser several add-ins declare follows the relations of all
                        var relations = Siemens.Automation.CommonServices.StandardGenericBrowser.BrowserRelations.TryGetValue(id, out var declared) ? declared : new Dictionary<string, string>();
                        foreach (XElement relation in element.Elements("Relation")) relations[(relation.Attribute("scope") != null ? (string)relation.Attribute("scope") + ":" : "") + (string)relation.Attribute("type")] = (string)relation.Attribute("name");
                        Siemens.Automation.CommonServices.StandardGenericBrowser.BrowserRelations[id] = relations;
                        // the relation a child's parent is found through, and the sub-tree styles of the view's types
                        if (element.Attribute("parent") != null) Siemens.Automation.CommonServices.StandardGenericBrowser.BrowserParents[id] = (string)element.Attribute("parent");
                        var styles = Siemens.Automation.CommonServices.StandardGenericBrowser.BrowserStyles.TryGetValue(id, out var declaredStyles) ? declaredStyles : new Dictionary<string, string>();
                        foreach (XElement style in element.Elements("Style")) styles[(string)style.Attribute("type")] = (string)style.Attribute("name");
                        Siemens.Automation.CommonServices.StandardGenericBrowser.BrowserStyles[id] = styles;
                    }
                    else if (type != null)
                    {
                        DlcManager.Register(id, host.LoadType(type));
                        if (element.Name == "BrowsingExtension")
                        {
                            // each host of the process reads the registrations again: an extension is registered once
                            var extension = new KeyValuePair<string, string>((string)element.Attribute("objectType"), id);
                            if (!CoreObject.BrowsingExtensions.Contains(extension)) CoreObject.BrowsingExtensions.Add(extension);
                        }
                        if (element.Name == "Hook" && element.Attribute("objectType") != null)
                        {
                            types.Add(element);
                        }
                        if ((string)element.Attribute("start") is string start)
                        {
                            startDlcs.Add(new KeyValuePair<string, string>(id, start));
                        }
                    }
                    else if (dlc != null)
                    {
                        host.m_CommandDlcs.Add((id, dlc, (string)element.Attribute("objectType")));
                    }
                }
            }
            // the project's working context is a child of its persistence's (DCC's GetProjectDirectory), a child of the application's
            host.WorkingContext = new WorkingContext(WorkingContextEnvironment.BusinessLogicContext,
                new WorkingContext(WorkingContextEnvironment.Persistence, new WorkingContext(WorkingContextEnvironment.BusinessLogicContext), null), null);
            WorkingContext.ApplicationWorkingContextInBusinessLogic = host.WorkingContext;
            host.ViewContext = new WorkingContext(WorkingContextEnvironment.Client, host.WorkingContext, host.WorkingContext);
            host.m_Processor = (CommandProcessor)host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var settingsService = host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService") as StandardSettingsService;
            foreach (XElement setting in settings)
            {
                string type = (string)setting.Attribute("type"), value = (string)setting.Attribute("value");
                settingsService?.DefineSetting((string)setting.Attribute("id"), type == null ? value : Convert(value, type));
            }
            var feedback = host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService") as StandardFeedbackService;
            if (feedback != null)
            {
                feedback.FeedbackLogged += (sender, e) =>
                {
                    host.m_Feedback.Add(e.Cell.FeedbackMessageClass + ": " + e.Cell.Text);
                    // a message box takes the answer a script's "confirm <answer>" line gave, else it is closed unanswered
                    if (e.Cell is MessageCell box && (box.DisplayStrategy & MessageBoxes) != 0 && host.m_Confirmations.Count > 0)
                    {
                        box.ConfirmationResult = host.m_Confirmations.Dequeue();
                        host.m_Feedback.Add("answer: " + box.ConfirmationResult);
                    }
                };
            }
            foreach (var command in host.m_CommandDlcs.OrderBy(c => c.ObjectType == null))
            {
                // a DLC started in the view context (the platform's UI) serves its commands there
                host.m_Processor.RegisterTarget(command.Id, new OnDemandTarget(startDlcs.Contains(new KeyValuePair<string, string>(command.Dlc, "view")) ? host.ViewContext : host.WorkingContext,
                    command.Dlc, command.ObjectType));
            }
            Siemens.Automation.UserProjectManagement.BL.PrimaryProject.StandardPrimaryProjectManager.Open(host.WorkingContext, projectFolder ?? Path.Combine(Path.GetTempPath(), "PlatformHost", "Project"));
            var meta = host.Project.CoreMeta;
            foreach (XElement type in types)
            {
                if (type.Name == "Relation")
                {
                    meta.RegisterInverse(new RelationId(long.Parse((string)type.Attribute("id"))), new RelationId(long.Parse((string)type.Attribute("inverse"))));
                    if ((bool?)type.Attribute("propagateDelete") == true) meta.RegisterDeletePropagation(new RelationId(long.Parse((string)type.Attribute("id"))));
                    continue;
                }
                if (type.Name == "Hook")
                {
                    meta.RegisterHook(new TypeId((long)type.Attribute("objectType")), (string)type.Attribute("id"));
                    continue;
                }
                var registered = meta.RegisterObjectType(new TypeId(long.Parse((string)type.Attribute("id"))), (string)type.Attribute("name"),
                    (string)type.Attribute("base") is string baseId ? (ObjectTypeInfo)meta.GetObjectType(new TypeId(long.Parse(baseId))) : null);
                foreach (XElement relation in type.Elements("Relation"))
                {
                    var info = meta.RegisterRelation(new RelationId(long.Parse((string)relation.Attribute("id"))), (string)relation.Attribute("name"));
                    info.IsDeep = (bool?)relation.Attribute("deep") ?? false;
                    registered.Relations.Add(info.Name, info);
                    if ((long?)relation.Attribute("childType") is long childType)
                    {
                        meta.RegisterChildRelation(info.Id, new TypeId(childType));
                    }
                }
            }
            foreach (var start in startDlcs)
            {
                try
                {
                    (start.Value == "view" ? host.ViewContext : host.WorkingContext).DlcManager.Load(start.Key);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("start DLC " + start.Key + " failed: " + (e is TargetInvocationException ? e.InnerException : e).Message);
                }
            }
            return host;
        }

        private Type LoadType(string typeName)
        {
            Type type = Type.GetType(typeName, false);
            int comma = typeName.IndexOf(',');
            if (type == null && comma > 0)
            {
                string assembly = Path.Combine(Folder, typeName.Substring(comma + 1).Trim());
                type = Assembly.LoadFrom(File.Exists(assembly + ".dll") ? assembly + ".dll" : assembly + ".exe").GetType(typeName.Substring(0, comma).Trim(), true);
            }
            return type ?? throw new TypeLoadException("Registered type not found: " + typeName);
        }

        /// <summary>Runs one command line and returns what the host prints for it.</summary>
        public string Run(string commandLine)
        {
            var output = new StringBuilder();
            List<string> words = Split(commandLine);
            if (words.Count == 0 || words[0].StartsWith("#"))
            {
                return string.Empty;
            }
            output.AppendLine("> " + commandLine.Trim());
            if (words[0] == "accept" && words.Count == 1)
            {
                m_Accepts++;
                return output.ToString();
            }
            if (words[0] == "answer" && words.Count == 2)
            {
                m_Answers.Enqueue(Path.GetFullPath(words[1]));
                return output.ToString();
            }
            if (words[0] == "confirm" && words.Count == 2)
            {
                m_Confirmations.Enqueue((Siemens.Automation.CommonServices.FeedbackService.ConfirmationResult)Enum.Parse(typeof(Siemens.Automation.CommonServices.FeedbackService.ConfirmationResult), words[1], true));
                return output.ToString();
            }
            if ((words[0] == "property" || words[0] == "wait") && words.Count == 3 && words[2].StartsWith("@"))
            {
                return output.Append(Property(words[1], words[2].Substring(1), words[0] == "wait")).ToString();
            }
            if (words[0] == "expand" && words.Count == 2 && words[1].StartsWith("@"))
            {
                // the expand arrow of a row of the focused view's grid clicked
                object row = GridRow(words[1].Substring(1));
                if (row != null) FocusedGrid().ExpandRow(row);
                return output.Append(row == null ? "error: No object " + words[1] + Environment.NewLine : string.Empty).ToString();
            }
            if (words[0] == "state" && words.Count == 4 && words[3].StartsWith("@"))
            {
                return output.Append(State(words[1], words[2], words[3].Substring(1))).ToString();
            }
            if (words[0] == "setting" && words.Count == 2 && words[1].Contains("="))
            {
                // "setting <id>=<value>": a setting changed as the platform's settings page changes it, typed as its value
                var settings = (ISettingsService)WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService");
                string id = words[1].Substring(0, words[1].IndexOf('=')), value = words[1].Substring(id.Length + 1);
                settings.SetValue(id, System.Convert.ChangeType(value, settings.GetValue<object>(id).GetType(), System.Globalization.CultureInfo.InvariantCulture));
                return output.AppendLine("setting: " + id + " = " + settings.GetValue<object>(id)).ToString();
            }
            m_Feedback.Clear();
            string treeBefore = Tree();
            var filesBefore = Files(words);
            try
            {
                var arguments = new NameObjectCollection();
                var objects = new ArrayList();
                // An Openness call, "action <commandId> <ActionName> [parameter=value ...] [@object ...]": the command's
                // arguments are the action's name and its parameters, name/value pairs in their order.
                var parameters = words[0] == "action" && words.Count > 2 ? new List<KeyValuePair<string, object>>() : null;
                foreach (string word in words.Skip(parameters == null ? 1 : 3))
                {
                    if (word.StartsWith("@"))
                    {
                        ICoreObject found = Find(word.Substring(1));
                        objects.Add((found != null ? Browsable(found) : GridRow(word.Substring(1))) ?? throw new ArgumentException("No object " + word));
                        continue;
                    }
                    int equals = word.IndexOf('=');
                    string name = equals < 0 ? word : word.Substring(0, equals), value = equals < 0 ? null : word.Substring(equals + 1);
                    int colon = name.IndexOf(':');
                    string type = colon < 0 ? null : name.Substring(colon + 1);
                    // "@a,@b" are objects: typed "browsables" an array of their browsables, else the one browsable
                    var named = value != null && value.StartsWith("@") ? value.Split(',').Select(v => Browsable(Find(v.Substring(1)) ?? throw new ArgumentException("No object " + v))).ToArray() : null;
                    object argument = named == null ? (type == null ? value : Convert(value, type)) : type == "browsables" ? named.Cast<IBrowsable>().ToArray() : named[0];
                    if (parameters != null)
                        parameters.Add(new KeyValuePair<string, object>(colon < 0 ? name : name.Substring(0, colon), argument));
                    else
                        arguments.Add(colon < 0 ? name : name.Substring(0, colon), argument);
                }
                if (parameters != null)
                {
                    arguments.Add("ActionName", words[2]);
                    arguments.Add("Parameters", parameters);
                }
                ICommand command = m_Processor.CreateCommand(words[parameters == null ? 0 : 1], objects, arguments);
                if (m_Processor.FindTarget(command) == null)
                {
                    output.AppendLine("unknown command: " + words[parameters == null ? 0 : 1]);
                }
                else
                {
                    CommandResult result = m_Processor.Execute(command).CommandResult;
                    output.AppendLine("result: " + Name(result.ReturnCode) + (result.ReturnValue != null ? " " + Label(result.ReturnValue) : string.Empty));
                    if (result.Exception != null)
                    {
                        output.AppendLine("exception: " + result.Exception.Message);
                    }
                }
            }
            catch (Exception e)
            {
                Exception error = e is TargetInvocationException ? e.InnerException : e;
                output.AppendLine("error: " + (Environment.GetEnvironmentVariable("PLATFORMHOST_DEBUG") != null ? error.ToString() : error.Message));
            }
            if (System.Threading.SynchronizationContext.Current is System.Windows.Forms.WindowsFormsSynchronizationContext)
            {
                System.Windows.Forms.Application.DoEvents();
            }
            m_Feedback.ForEach(message => output.AppendLine("feedback: " + message));
            string treeAfter = Tree();
            if (treeAfter != treeBefore)
            {
                output.Append("tree:" + Environment.NewLine + treeAfter);
            }
            foreach (var file in Files(words).Where(f => !filesBefore.Contains(f)).Select(f => f.Split('|')[0]).Distinct())
            {
                output.AppendLine("written: " + file);
            }
            return output.ToString();
        }

        // The file name box of a file dialog (its editable combo box).
        private static System.Windows.Forms.ComboBox FileNameBox(System.Windows.Forms.Control control)
        {
            foreach (System.Windows.Forms.Control child in control.Controls)
            {
                var box = child.GetType() == typeof(System.Windows.Forms.ComboBox) && ((System.Windows.Forms.ComboBox)child).DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown
                    ? (System.Windows.Forms.ComboBox)child : FileNameBox(child);
                if (box != null)
                {
                    return box;
                }
            }
            return null;
        }

        /// <summary>
        /// A grid cell's edit: the object's business-logic property adapter of that id takes the text through its type
        /// converter, as a cell passes what the user typed ("id=text"); without "=text" it is only read, and from then on
        /// shown, as a cell listens to its adapter. "wait id=text" shows it until it reads that text (at most 30 s). A row
        /// of the focused view's grid (no object of that name) hands the adapter of its cell in that column, as to the grid.
        /// A list cell (a converter with standard values that takes no text) is given the value shown as that text.
        /// </summary>
        private string Property(string idAndText, string objectName, bool wait = false)
        {
            int equals = idAndText.IndexOf('=');
            string id = equals < 0 ? idAndText : idAndText.Substring(0, equals);
            try
            {
                ICoreObject coreObject = Find(objectName);
                var connector = (Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicConnector)coreObject;
                // else the property of that name of the object's business logic (a folder's name)
                var adapter = connector != null ? (IPropertyAdapter)(connector.GetBusinessLogic(id) ?? (connector.GetBusinessLogic() as IPropertyContainerExtender)?[id])
                    : ((GridRow(objectName) as IServiceProvider)?.GetService(typeof(IPropertyContainer)) as IPropertyContainer ?? throw new ArgumentException("No object @" + objectName))[id];
                var culture = System.Globalization.CultureInfo.InvariantCulture;
                if (equals >= 0 && !wait)
                {
                    string typed = idAndText.Substring(equals + 1);
                    TypeConverter converter = adapter.TypeConverter;
                    // A cell of a converter that takes no text is a list: the value picked is the one shown as the text.
                    adapter.PropertyValue = converter == null ? typed : converter.GetStandardValuesSupported(null) && !converter.CanConvertFrom(typeof(string))
                        ? converter.GetStandardValues(null).Cast<object>().FirstOrDefault(v => converter.ConvertToString(null, culture, v) == typed) : converter.ConvertFrom(null, culture, typed);
                }
                else if (m_Shown.Add(adapter))
                {
                    adapter.PropertyChanged += (sender, e) => { };
                }
                Func<string> text = () => (adapter.TypeConverter != null ? adapter.TypeConverter.ConvertTo(null, culture, adapter.PropertyValue, typeof(string)) : adapter.PropertyValue)?.ToString();
                if (wait) Until(() => text() == idAndText.Substring(equals + 1));
                return "property: " + id + " = " + text() + Environment.NewLine;
            }
            catch (Exception e)
            {
                Exception error = e is TargetInvocationException ? e.InnerException : e;
                return "error: " + (Environment.GetEnvironmentVariable("PLATFORMHOST_DEBUG") != null ? error.ToString() : error.Message) + Environment.NewLine;
            }
        }

        /// <summary>
        /// A domain grid cell's state (the id of the icon the grid shows in it): "state &lt;id&gt; &lt;attribute&gt; @object" reads it
        /// from the object's business logic of that id (its row of the grid); "state &lt;id&gt; &lt;attribute&gt;=&lt;state&gt; @object"
        /// waits until it reads that state (at most 30 s).
        /// </summary>
        private string State(string id, string attribute, string objectName)
        {
            string[] parts = attribute.Split('=');
            try
            {
                var row = (Siemens.Automation.DomainServices.IDomainGridObject)Find(objectName).GetBusinessLogic(id);
                if (parts.Length > 1) Until(() => row.GetAttributeState(parts[0]).ToString() == parts[1]);
                return "state: " + parts[0] + " = " + row.GetAttributeState(parts[0]) + Environment.NewLine;
            }
            catch (Exception e)
            {
                return "error: " + (e is TargetInvocationException ? e.InnerException : e).Message + Environment.NewLine;
            }
        }

        /// <summary>Runs the UI thread's messages until the condition holds, at most 30 s.</summary>
        internal static void Until(Func<bool> reached)
        {
            for (DateTime end = DateTime.Now.AddSeconds(30); !reached() && DateTime.Now < end; System.Threading.Thread.Sleep(50))
            {
                System.Windows.Forms.Application.DoEvents();
            }
        }

        private static string Name(CommandReturnCodes code)
        {
            FieldInfo field = typeof(CommandReturnCodes).GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => Equals(f.GetValue(null), code));
            return field != null ? field.Name : code.ToString();
        }

        private static object Convert(string value, string type)
        {
            switch (type)
            {
                case "int": return int.Parse(value);
                case "long": return long.Parse(value);
                case "double": return double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                case "bool": return bool.Parse(value);
                case "byte": return byte.Parse(value);
                case "ushort": return ushort.Parse(value);
                case "guid": return Guid.Parse(value);
                case "strings": return value.Split(',');
                case "color": return System.Drawing.Color.FromName(value);
            }
            Type enumType = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(type, false)).FirstOrDefault(t => t != null);
            return enumType != null && enumType.IsEnum ? Enum.Parse(enumType, value) : throw new ArgumentException("Unknown argument type " + type);
        }

        private static List<string> Split(string line)
        {
            return Regex.Matches(line, "(?:\"[^\"]*\"|[^\\s\"])+").Cast<Match>().Select(m => m.Value.Replace("\"", string.Empty)).ToList();
        }

        private static string NameOf(ICoreObject coreObject)
        {
            return (coreObject.GetAttributeSet(typeof(ICoreAttributes), false) as ICoreAttributes)?.Name ?? coreObject.GetObjectType().Name;
        }

        private static IEnumerable<ICoreObject> Children(ICoreObject coreObject)
        {
            return ((CoreObject)coreObject).AggregatedChildren;
        }

        /// <summary>
        /// An object by its path of names from the root ("Folder/Table") or by its name anywhere in the project;
        /// "Name[n]" is the n-th object of that name (from 1), e.g. the second row of a table.
        /// </summary>
        public ICoreObject Find(string pathOrName)
        {
            IEnumerable<ICoreObject> level = new[] { RootObject };
            foreach (string name in pathOrName.Split('/'))
            {
                level = Named(level.SelectMany(Children), name);
            }
            return level.FirstOrDefault() ?? Named(All(RootObject), pathOrName).FirstOrDefault();
        }

        private static List<ICoreObject> Named(IEnumerable<ICoreObject> objects, string name)
        {
            Match indexed = Regex.Match(name, @"^(.*)\[(\d+)\]$");
            var named = objects.Where(o => NameOf(o) == (indexed.Success ? indexed.Groups[1].Value : name)).ToList();
            return indexed.Success ? named.Skip(int.Parse(indexed.Groups[2].Value) - 1).Take(1).ToList() : named;
        }

        /// <summary>
        /// What the project tree shows for an object: a browsing extension's browsable of its name below its parent, else a
        /// folder's browsable business logic (a registered folder kind's), else the object.
        /// </summary>
        public object Browsable(ICoreObject coreObject)
        {
            return ((IBrowsable)coreObject.GetParent())?.GetRelatedObjects(null).Cast<IBrowsable>().FirstOrDefault(b => !(b is ICoreObject)
                && NameOf(b) == NameOf(coreObject))
                ?? (coreObject.IsTypeOf(Siemens.Automation.DomainModel.FolderData.TypeId) ? coreObject.GetBusinessLogic() as IBrowsable : null)
                ?? (object)coreObject;
        }

        /// <summary>
        /// A row of the focused view's grid by its class name ("EventGridRow[2]" is the second), as the grid hands the rows
        /// the user selected to a command; null without one.
        /// </summary>
        private object GridRow(string name)
        {
            Match indexed = Regex.Match(name, @"^(.*?)(?:\[(\d+)\])?$");
            var rows = FocusedGrid()?.GridData;
            return rows == null ? null : Enumerable.Range(0, rows.GetRowCount()).Select(rows.RowFromIndex).Where(row => row?.GetType().Name == indexed.Groups[1].Value)
                .Skip(indexed.Groups[2].Success ? int.Parse(indexed.Groups[2].Value) - 1 : 0).FirstOrDefault();
        }

        private Siemens.Automation.UI.Controls.Grid.Grid FocusedGrid()
        {
            var view = (WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandRouter") as CommandRouter)?.FocusedComponent as Siemens.Automation.FrameApplication.IView;
            Func<System.Windows.Forms.Control, IEnumerable<System.Windows.Forms.Control>> controls = null;
            controls = control => new[] { control }.Concat(control.Controls.Cast<System.Windows.Forms.Control>().SelectMany(controls));
            return view?.Control == null ? null : controls(view.Control).OfType<Siemens.Automation.UI.Controls.Grid.Grid>().FirstOrDefault();
        }

        /// <summary>A value as printed: a browsable by its name, a collection of browsables by theirs.</summary>
        private static string Label(object value)
        {
            return value is IBrowsableCollection collection ? "[" + string.Join(", ", collection.Cast<object>().Select(Label)) + "]"
                : value is ICoreObject coreObject ? NameOf(coreObject)
                : (value is IBrowsable browsable ? NameOf(browsable) : null) ?? value.ToString();
        }

        // A browsable's name: the value of its type's name attribute.
        private static string NameOf(IBrowsable browsable) => browsable.GetService<IPropertyContainer>()?[browsable.GetBrowsableType().GetNameOfNameAttribute()]?.PropertyValue as string;

        private static IEnumerable<ICoreObject> All(ICoreObject root)
        {
            return new[] { root }.Concat(Children(root).SelectMany(All));
        }

        /// <summary>The project's object tree: one line per object, indented by its depth.</summary>
        public string Tree()
        {
            var tree = new StringBuilder();
            Action<ICoreObject, int> write = null;
            write = (coreObject, depth) =>
            {
                tree.AppendLine(new string(' ', 2 * depth + 2) + NameOf(coreObject) + " (" + coreObject.GetObjectType().Name + ")");
                foreach (ICoreObject child in Children(coreObject))
                {
                    write(child, depth + 1);
                }
            };
            if (RootObject != null)
            {
                write(RootObject, 0);
            }
            return tree.ToString();
        }

        // The files in the working folder, the project folder (its subfolders included) and the folders the arguments name,
        // with their write times.
        private HashSet<string> Files(IEnumerable<string> words)
        {
            var folders = new[] { Environment.CurrentDirectory }.Concat(words.Select(w => w.Substring(w.IndexOf('=') + 1))
                .Where(p => p.IndexOfAny(Path.GetInvalidPathChars()) < 0 && (p.Contains("/") || p.Contains("\\"))).Select(p => Path.GetDirectoryName(Path.GetFullPath(p))));
            string project = Project?.ProjectPath;
            return new HashSet<string>(folders.Where(Directory.Exists).Distinct().SelectMany(d => Directory.GetFiles(d))
                .Concat(Directory.Exists(project) ? Directory.GetFiles(project, "*", SearchOption.AllDirectories) : new string[0])
                .Select(f => f + "|" + File.GetLastWriteTimeUtc(f).Ticks + "|" + new FileInfo(f).Length));
        }

        public static int Main(string[] args)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory, project = null, script = null;
            var command = new List<string>();
            var addIns = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "-s" && i + 1 < args.Length) script = args[++i];
                else if (args[i] == "-p" && i + 1 < args.Length) project = args[++i];
                else if (args[i] == "-a" && i + 1 < args.Length) addIns.Add(args[++i]);
                else command.Add(args[i].Contains(" ") ? "\"" + args[i] + "\"" : args[i]);
            }
            Host host = Start(folder, project, addIns.ToArray());
            Console.Write("project: " + host.Project.ProjectPath + Environment.NewLine + host.Tree());
            IEnumerable<string> lines = script != null ? File.ReadAllLines(script) : new[] { string.Join(" ", command) };
            foreach (string line in lines)
            {
                Console.Write(host.Run(line));
            }
            return 0;
        }

        /// <summary>A command target the platform loads on first use: the DLC the registration names for the command id.</summary>
        private sealed class OnDemandTarget : ICommandTarget
        {
            private readonly IWorkingContext m_WorkingContext;
            private readonly string m_DlcId, m_ObjectType;

            public OnDemandTarget(IWorkingContext workingContext, string dlcId, string objectType)
            {
                m_WorkingContext = workingContext;
                m_DlcId = dlcId;
                m_ObjectType = objectType;
            }

            // A DLC that is no command target itself hands one out as a service.
            private ICommandTarget Target => m_WorkingContext.DlcManager.Load(m_DlcId) is ICommandTarget target ? target
                : (ICommandTarget)((IServiceProvider)m_WorkingContext.DlcManager.Load(m_DlcId)).GetService(typeof(ICommandTarget));

            /// <summary>With an object type (its type id or name, or a browsable type or its base), only for commands on an object of that type.</summary>
            public bool IsResponsible(ICommand command) => (m_ObjectType == null
                || command.CommandObjects?.OfType<ICoreObject>().FirstOrDefault()?.GetObjectType() is IObjectTypeInfo type
                    && (type.Id.ToString() == m_ObjectType || type.FullName == m_ObjectType)
                || command.CommandObjects?.OfType<IBrowsable>().FirstOrDefault()?.GetBrowsableType().IsTypeOf(m_ObjectType) == true) && Target.IsResponsible(command);
            public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => Target.UpdateCommandUI(command, updateUi);
            public CommandResult Execute(ICommand command) => Target.Execute(command);
            public TargetUndoBehavior GetUndoBehavior(ICommand command) => Target.GetUndoBehavior(command);
            public string CreateMacro(ICommand command) => Target.CreateMacro(command);

            public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
            {
                Target.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
            }
        }
    }
}
