// Stand-in for the data-exchange core behind ServiceInvocation.dll, DataExchangeFramework.dll and DifferenceViewer.dll:
// it keeps the working contexts, the objects the adapters hand it and the transactions, and calls the adapters
// through CSAdapterMediator. Exchange files are plain XML (see WriteFile).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Siemens.AutomationInterface.Logic.Common;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.AutomationInterface.Logic.Private;

namespace CLIMediator
{
    /// <summary>One object of a working context: an adapter's object, or one read from an exchange file.</summary>
    internal sealed class Node
    {
        public AutomationObjectSmartPointer Handle;
        public Node Parent;
        public readonly List<Node> Children = new List<Node>();
        public string Type = "", SpecializedType = "", Name = "";
        /// <summary>The adapter's icon of the object (a blank one for objects of exchange files).</summary>
        public IntPtr Icon = Core.BlankIcon;
        public List<AutomationObjectAttribute> Attributes = new List<AutomationObjectAttribute>();
        public List<Link> Relations = new List<Link>();

        /// <summary>Objects of two trees are counterparts when type, specialized type and name agree.</summary>
        public string Key
        {
            get { return Type + "\n" + SpecializedType + "\n" + Name; }
        }

        public string Value(string attribute)
        {
            return Attributes.Where(a => a.Name == attribute).Select(a => a.Value).FirstOrDefault();
        }
    }

    /// <summary>A relation of an object (e.g. a block's TypeObject, a statement's MainTask): the related object of the same tree.</summary>
    internal sealed class Link
    {
        public string Name;
        public Node Node;
    }

    /// <summary>A working context: the objects of one exchange, with its settings and its system transaction.</summary>
    internal sealed class Context
    {
        public int Id;
        public int AddressType;
        public string File;
        public AutomationObjectReference Reference;
        public DataExchangeModel Model;
        public AutomationObjectScope Scope;
        public long Filter;
        public bool Unattended, DeleteAtTarget, DeleteExternalReferences;
        public long Transaction;
        public readonly Node Top = new Node();
        public readonly List<AutomationObjectSmartPointerAndTypeInfo> Selection = new List<AutomationObjectSmartPointerAndTypeInfo>();
        public readonly Dictionary<int, int> ContextObjects = new Dictionary<int, int>();
        public readonly List<string> Log = new List<string>();

        public IAutomationWorkingContext WorkingContext
        {
            get { return new AutomationWorkingContext(Id); }
        }

        public IAutomationEnvironment Environment
        {
            get { return new AutomationEnvironment(Id, Transaction); }
        }

        public IEnumerable<Node> Nodes
        {
            get { return All(Top).Skip(1); }
        }

        private static IEnumerable<Node> All(Node node)
        {
            return new[] { node }.Concat(node.Children.SelectMany(All));
        }

        public Node Find(AutomationObjectSmartPointer handle)
        {
            if (handle.AddressType == Core.FileAddressType)
                return Core.FileNode(handle);
            return Nodes.FirstOrDefault(n => n.Handle.Handle == handle.Handle && n.Handle.AddressType == handle.AddressType);
        }

        /// <summary>Appends an object under its parent (a parent the context does not hold puts it at the top).</summary>
        public Node Append(AutomationObjectSmartPointer handle, AutomationObjectSmartPointer parent)
        {
            Node node = Find(handle);
            if (node == null)
                node = new Node() { Handle = handle };
            else
                node.Parent.Children.Remove(node);
            node.Parent = Find(parent) ?? Top;
            node.Parent.Children.Add(node);
            return node;
        }
    }

    internal static class Core
    {
        public const int FileAddressType = 1;
        public const string FileAddressName = "XML_FILE_ADDR";
        public static readonly IntPtr BlankIcon = new System.Drawing.Bitmap(16, 16).GetHicon();

        /// <summary>The CSAdapterMediator instance while a client is registered.</summary>
        public static int Index;
        private static int s_Clients;
        private static int s_NextContext;
        private static long s_NextTransaction, s_NextFileObject;
        public static readonly Dictionary<int, Context> Contexts = new Dictionary<int, Context>();
        private static readonly Dictionary<long, Node> s_FileObjects = new Dictionary<long, Node>();
        public static readonly Dictionary<long, TransactionMode> TransactionModes = new Dictionary<long, TransactionMode>();
        public static readonly Dictionary<long, Dictionary<int, Transaction>> AdapterTransactions = new Dictionary<long, Dictionary<int, Transaction>>();

        /// <summary>The list an Init call prepared, read by the GetOne calls that follow it, per kind of list.</summary>
        public static readonly Dictionary<string, System.Collections.IList> Pending = new Dictionary<string, System.Collections.IList>();

        public static ResultCode Register()
        {
            if (s_Clients++ == 0)
            {
                Index = CSAdapterMediator.CreateInstance();
                foreach (int addressType in CSAdapterMediator.GetRegisteredAddressTypes(Index))
                    CSAdapterMediator.ApplicationRegister(Index, addressType);
            }
            return ResultCode.OK;
        }

        public static ResultCode Unregister()
        {
            if (s_Clients == 0)
                return ResultCode.Error;
            if (--s_Clients == 0)
            {
                foreach (int addressType in CSAdapterMediator.GetRegisteredAddressTypes(Index) ?? new int[0])
                    CSAdapterMediator.ApplicationUnregister(Index, addressType);
                CSAdapterMediator.DeleteInstance(Index);
            }
            return ResultCode.OK;
        }

        #region Address types

        /// <summary>
        /// The address-type names of the adapters: the AddressType attribute of their entries in
        /// Data\AutomationInterface\Adapters\*.xml (beside the program's folder, as the adapter factory reads them).
        /// </summary>
        private static IEnumerable<KeyValuePair<string, int>> AddressTypes()
        {
            string folder = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(typeof(Core).Assembly.Location)), "Data", "AutomationInterface", "Adapters");
            yield return new KeyValuePair<string, int>(FileAddressName, FileAddressType);
            if (!Directory.Exists(folder))
                yield break;
            foreach (string file in Directory.GetFiles(folder, "*.xml"))
                foreach (XElement adapter in XDocument.Load(file).Root.Elements("Adapter"))
                    if (adapter.Attribute("AddressType") != null)
                        yield return new KeyValuePair<string, int>((string)adapter.Attribute("AddressType"), (int)adapter.Attribute("TypeNumber"));
        }

        public static int AddressType(string name)
        {
            return AddressTypes().Where(t => t.Key == name).Select(t => t.Value).FirstOrDefault();
        }

        public static string AddressTypeName(int addressType)
        {
            return AddressTypes().Where(t => t.Value == addressType).Select(t => t.Key).FirstOrDefault() ?? "";
        }

        #endregion

        #region Transactions

        /// <summary>Begins a system transaction and the adapters' transactions of the given address types in it.</summary>
        public static long Begin(TransactionMode mode, IEnumerable<int> addressTypes)
        {
            long id = ++s_NextTransaction;
            TransactionModes[id] = mode;
            AdapterTransactions[id] = new Dictionary<int, Transaction>();
            foreach (int addressType in addressTypes)
            {
                Transaction transaction;
                if (CSAdapterMediator.TransactionBegin(Index, new SystemTransaction(id), addressType, mode, null, out transaction) == ResultCode.OK)
                    AdapterTransactions[id][addressType] = transaction;
            }
            return id;
        }

        /// <summary>Commits, aborts or checkpoints the adapters' transactions; commit and abort end the system transaction.</summary>
        public static ResultCode End(long id, Func<int, SystemTransaction, int, Transaction, ResultCode> call, bool final)
        {
            Dictionary<int, Transaction> transactions;
            if (!AdapterTransactions.TryGetValue(id, out transactions))
                return ResultCode.KeyNotFound;
            ResultCode result = ResultCode.OK;
            foreach (KeyValuePair<int, Transaction> transaction in transactions)
            {
                ResultCode one = call(Index, new SystemTransaction(id), transaction.Key, transaction.Value);
                if (one != ResultCode.OK)
                    result = one;
            }
            if (final)
            {
                AdapterTransactions.Remove(id);
                TransactionModes.Remove(id);
            }
            return result;
        }

        #endregion

        #region Working contexts

        public static Context NewContext(DataExchangeModel model, long filter, bool unattended)
        {
            Context context = new Context() { Id = ++s_NextContext, Model = model, Filter = filter, Unattended = unattended };
            Contexts[context.Id] = context;
            return context;
        }

        public static Context Context(int id)
        {
            Context context;
            Contexts.TryGetValue(id, out context);
            return context;
        }

        /// <summary>
        /// Opens a working context on the object a reference names: an exchange file is read, an adapter's object is
        /// resolved by its adapter and hands the core its objects (ObjectsAdd), which are then read. An empty address
        /// type gives an empty context.
        /// </summary>
        public static ResultCode Open(AutomationObjectReference reference, DataExchangeModel model, long filter, bool unattended,
            TransactionMode mode, IList<AutomationObjectIdentifier> selection, out Context context)
        {
            context = NewContext(model, filter, unattended);
            context.Reference = reference;
            if (string.IsNullOrEmpty(reference.AddressType))
                return ResultCode.OK;
            if (reference.AddressType == FileAddressName)
            {
                context.AddressType = FileAddressType;
                context.File = FileName(reference);
                return File.Exists(context.File) ? ReadFile(context) : ResultCode.KeyNotFound;
            }
            context.AddressType = AddressType(reference.AddressType);
            if (context.AddressType == 0)
                return ResultCode.NotSupported;
            context.Transaction = Begin(mode, new[] { context.AddressType });
            // the root first: an adapter's first handle is its root (the selection's handles follow it)
            AutomationObjectSmartPointer root = new AutomationObjectSmartPointer() { AddressType = context.AddressType };
            CSAdapterMediator.PersistentObjectAddress2ObjectHandle(Index, context.WorkingContext, ref root, reference.Address);
            var addresses = new List<byte[]>();
            foreach (AutomationObjectIdentifier identifier in selection ?? new AutomationObjectIdentifier[0])
            {
                AutomationObjectSmartPointer selected = new AutomationObjectSmartPointer() { AddressType = AddressType(identifier.ObjectReference.AddressType) };
                if (CSAdapterMediator.PersistentObjectAddress2ObjectHandle(Index, context.WorkingContext, ref selected, identifier.ObjectReference.Address) != ResultCode.OK)
                    continue;
                addresses.Add(identifier.ObjectReference.Address);
                context.Selection.Add(new AutomationObjectSmartPointerAndTypeInfo() { ObjectHandle = selected, ObjectName = "", TypeName = identifier.TypeName, SpecializedTypeName = identifier.SpecializedTypeName });
            }
            context.Scope = context.Selection.Count > 0 ? AutomationObjectScope.SelectedObjects : AutomationObjectScope.WholeWorkingContext;
            ResultCode result = Load(context);
            // the selected objects' names, once the adapter knows the model (it reads it when it adds the objects)
            for (int i = 0; i < context.Selection.Count && result == ResultCode.OK; i++)
            {
                AutomationObjectSmartPointerAndTypeInfo entry = context.Selection[i];
                AutomationObjectSmartPointer selected = new AutomationObjectSmartPointer() { AddressType = entry.ObjectHandle.AddressType };
                string name;
                if (CSAdapterMediator.PersistentObjectAddress2ObjectHandle(Index, context.WorkingContext, ref selected, addresses[i]) == ResultCode.OK
                    && CSAdapterMediator.ObjectNameGet(Index, context.Environment, selected, out name) == ResultCode.OK)
                    entry.ObjectName = name ?? "";
                context.Selection[i] = entry;
            }
            return result;
        }

        /// <summary>Lets the adapter add the context's objects again, and reads them.</summary>
        public static ResultCode Load(Context context)
        {
            context.Top.Children.Clear();
            AutomationObjectSmartPointer root = new AutomationObjectSmartPointer() { AddressType = context.AddressType };
            ResultCode result = CSAdapterMediator.PersistentObjectAddress2ObjectHandle(Index, context.WorkingContext, ref root, context.Reference.Address);
            if (result != ResultCode.OK)
                return result;
            AutomationObjectSmartPointer added = new AutomationObjectSmartPointer();
            result = CSAdapterMediator.ObjectsAdd(Index, context.Environment, root, new AutomationObjectSmartPointer(), ref added);
            if (result != ResultCode.OK)
                return result;
            foreach (Node node in context.Nodes.ToList())
                Read(context, node);
            return ResultCode.OK;
        }

        /// <summary>
        /// Reads type, name, attributes and relations of an adapter's object through its adapter. A relation's value is
        /// the related object's id (its handle); a relation to an object outside the context is left out.
        /// </summary>
        public static void Read(Context context, Node node)
        {
            IAutomationEnvironment environment = context.Environment;
            AutomationObjectSmartPointer handle = node.Handle;
            string text;
            if (CSAdapterMediator.TypeNameGet(Index, environment, handle, false, out text) == ResultCode.OK)
                node.Type = text ?? "";
            if (CSAdapterMediator.SpecializedTypeNameGet(Index, environment, handle, out text) == ResultCode.OK)
                node.SpecializedType = text ?? "";
            if (CSAdapterMediator.ObjectNameGet(Index, environment, handle, out text) == ResultCode.OK)
                node.Name = text ?? "";
            if (node.Name.Length == 0 && CSAdapterMediator.GeneratedObjectNameGet(Index, environment, handle, handle, out text) == ResultCode.OK)
                node.Name = text ?? "";
            AIIcon icon;
            if (CSAdapterMediator.IconGet(Index, environment, handle, out icon) == ResultCode.OK && icon != null && icon.IntPtr != IntPtr.Zero)
                node.Icon = icon.IntPtr;
            ReadAttributes(context, node);
        }

        /// <summary>Reads the attributes and relations of an adapter's object (what an import compares), as Read says.</summary>
        private static void ReadAttributes(Context context, Node node)
        {
            IList<ObjectAttribute> attributes;
            IList<MultilingualObjectAttribute> multilingual;
            if (CSAdapterMediator.AttributesGet(Index, context.Environment, node.Handle, false, false, false, true, out attributes, out multilingual) == ResultCode.OK && attributes != null)
            {
                node.Attributes = attributes.Where(a => !a.isRelation).Select(a => new AutomationObjectAttribute() { Name = a.name, Value = a.value ?? "" }).ToList();
                node.Relations = attributes.Where(a => a.isRelation).Select(a => new Link() { Name = a.name, Node = context.Nodes.FirstOrDefault(n => n.Handle.Handle.ToString() == a.value) })
                    .Where(l => l.Node != null).ToList();
            }
        }

        public static void Close(Context context)
        {
            if (context.Transaction != 0)
                End(context.Transaction, CSAdapterMediator.TransactionCommit, true);
            foreach (KeyValuePair<int, int> contextObjects in context.ContextObjects)
                CSAdapterMediator.ReleaseContextObjects(Index, context.WorkingContext, contextObjects.Key, contextObjects.Value);
            foreach (Node node in context.Nodes.Where(n => n.Handle.AddressType == FileAddressType))
                s_FileObjects.Remove(node.Handle.Handle);
            Contexts.Remove(context.Id);
        }

        #endregion

        #region Exchange files

        public static string FileName(AutomationObjectReference reference)
        {
            return System.Text.Encoding.Default.GetString(reference.Address.TakeWhile(b => b != 0).ToArray());
        }

        public static Node FileNode(AutomationObjectSmartPointer handle)
        {
            Node node;
            s_FileObjects.TryGetValue(handle.Handle, out node);
            return node;
        }

        /// <summary>
        /// Writes the objects of a context: the data model, filter and the root's reference, the selection, then each
        /// object with its attributes, relations and children.
        /// </summary>
        public static void WriteFile(Context context, string file)
        {
            XElement root = new XElement("AutomationInterface",
                new XAttribute("Model", context.Model.Name ?? ""), new XAttribute("Version", context.Model.Version ?? ""),
                new XAttribute("Filter", context.Filter), new XAttribute("AddressType", context.Reference.AddressType ?? ""),
                new XAttribute("Address", Convert.ToBase64String(context.Reference.Address ?? new byte[0])));
            if (context.Selection.Count > 0)
                root.Add(new XElement("Selection", context.Selection.Select(s => new XElement("Object",
                    new XAttribute("Type", s.TypeName ?? ""), new XAttribute("SpecializedType", s.SpecializedTypeName ?? ""), new XAttribute("Name", s.ObjectName ?? "")))));
            root.Add(context.Top.Children.Select(Element));
            new XDocument(root).Save(file);
        }

        private static XElement Element(Node node)
        {
            return new XElement("Object", new XAttribute("Type", node.Type), new XAttribute("SpecializedType", node.SpecializedType), new XAttribute("Name", node.Name),
                node.Attributes.Select(a => new XElement("Attribute", new XAttribute("Name", a.Name), new XAttribute("Value", a.Value ?? ""))),
                node.Relations.Select(r => new XElement("Relation", new XAttribute("Name", r.Name), new XAttribute("Object", r.Node.Name), new XAttribute("Type", r.Node.Type))),
                node.Children.Select(Element));
        }

        /// <summary>Reads an exchange file into a context; a file that does not parse gives an error.</summary>
        public static ResultCode ReadFile(Context context)
        {
            XElement root;
            try
            {
                root = XDocument.Load(context.File).Root;
            }
            catch (System.Xml.XmlException)
            {
                return ResultCode.Error;
            }
            if (root.Name != "AutomationInterface")
                return ResultCode.Error;
            context.Model = new DataExchangeModel() { Name = (string)root.Attribute("Model"), Version = (string)root.Attribute("Version") };
            context.Filter = (long?)root.Attribute("Filter") ?? 0;
            foreach (XElement selected in root.Elements("Selection").Elements("Object"))
                context.Selection.Add(new AutomationObjectSmartPointerAndTypeInfo() { TypeName = (string)selected.Attribute("Type"), SpecializedTypeName = (string)selected.Attribute("SpecializedType"), ObjectName = (string)selected.Attribute("Name") });
            foreach (XElement element in root.Elements("Object"))
                ReadObject(element, context.Top);
            // a relation names an object of the file by its type and name (the objects are in the elements' order)
            foreach (var read in root.Elements("Object").DescendantsAndSelf("Object").Zip(context.Nodes, (element, node) => new { element, node }))
                read.node.Relations = read.element.Elements("Relation").Select(r => new Link() { Name = (string)r.Attribute("Name"),
                    Node = context.Nodes.FirstOrDefault(n => n.Type == (string)r.Attribute("Type") && n.Name == (string)r.Attribute("Object")) }).Where(l => l.Node != null).ToList();
            return ResultCode.OK;
        }

        private static void ReadObject(XElement element, Node parent)
        {
            Node node = new Node()
            {
                Handle = new AutomationObjectSmartPointer() { AddressType = FileAddressType, Handle = ++s_NextFileObject },
                Parent = parent,
                Type = (string)element.Attribute("Type") ?? "",
                SpecializedType = (string)element.Attribute("SpecializedType") ?? "",
                Name = (string)element.Attribute("Name") ?? "",
                Attributes = element.Elements("Attribute").Select(a => new AutomationObjectAttribute() { Name = (string)a.Attribute("Name"), Value = (string)a.Attribute("Value") }).ToList()
            };
            s_FileObjects[node.Handle.Handle] = node;
            parent.Children.Add(node);
            foreach (XElement child in element.Elements("Object"))
                ReadObject(child, node);
        }

        /// <summary>The persistent address of an object in an exchange file, as its selection entries are read back.</summary>
        public static byte[] FileAddress(string name, string type, string specializedType)
        {
            return ("%N" + name + "%T" + type + "%S" + specializedType + "\0").Select(c => (byte)c).ToArray();
        }

        #endregion

        #region Import

        public enum Mode { Import, Merge, OnlyNew, Update }

        /// <summary>
        /// Imports the objects of the source context into the target context's adapter: counterparts (same type and
        /// name) get the source's attributes, missing objects are imported by the adapter's delegate, and target
        /// objects without a counterpart are deleted when the mode is Import and deletion is not suppressed.
        /// </summary>
        public static ResultCode Import(Context source, Context target, Mode mode, bool suppressDeletion)
        {
            if (target.AddressType == 0 || target.AddressType == FileAddressType)
                return ResultCode.NotSupported;
            Node sourceRoot = Root(source.Top), targetRoot = Root(target.Top);
            ResultCode result = ImportNode(source, sourceRoot, target, targetRoot, mode, suppressDeletion);
            if (result == ResultCode.OK)
                result = ImportRelations(sourceRoot, target, targetRoot);
            ResultCode end;
            if ((result == ResultCode.OK || result == ResultCode.WARNING) && (end = CSAdapterMediator.ImportTermination(Index, target.AddressType, target.Environment)) != ResultCode.OK)
                result = end;
            return result;
        }

        private static ResultCode ImportNode(Context source, Node master, Context target, Node node, Mode mode, bool suppressDeletion)
        {
            ResultCode result = ResultCode.OK;
            if (node != target.Top && mode != Mode.OnlyNew)
                result = UpdateAttributes(master, target, node);
            Node predecessor = null;
            var paired = new List<Node>();
            foreach (Node masterChild in master.Children)
            {
                if (result != ResultCode.OK)
                    return result;
                Node child = Pair(masterChild, node, paired);
                if (child == null && mode != Mode.Update)
                {
                    AutomationObjectSmartPointer created = new AutomationObjectSmartPointer() { AddressType = target.AddressType };
                    bool supported = false;
                    result = CSAdapterMediator.AddressComplete(Index, target.WorkingContext, ref created, masterChild.Type, masterChild.SpecializedType, null, ref supported);
                    if (result == ResultCode.OK)
                        result = CSAdapterMediator.ObjectImport(Index, target.Environment, masterChild.Handle, master.Handle, node.Handle,
                            predecessor == null ? new AutomationObjectSmartPointer() : predecessor.Handle, masterChild.Type, masterChild.SpecializedType, ref created);
                    if (result != ResultCode.OK)
                        return result;
                    // the adapter imported nothing (e.g. a folder, which it makes when it files a chart there)
                    if (created.Handle == 0)
                        continue;
                    child = target.Append(created, node.Handle);
                    child.Parent = node;
                    // the object made of the master is its counterpart: it keeps the master's type and name, and only
                    // its attributes are read (the side of a connection imported first is the adapter's placeholder,
                    // which has none of its own: no name or icon)
                    child.Type = masterChild.Type;
                    child.SpecializedType = masterChild.SpecializedType;
                    child.Name = masterChild.Name;
                    ReadAttributes(target, child);
                    result = ImportNode(source, masterChild, target, child, mode == Mode.OnlyNew ? Mode.Merge : mode, suppressDeletion);
                }
                else if (child != null)
                {
                    result = ImportNode(source, masterChild, target, child, mode, suppressDeletion);
                }
                predecessor = child ?? predecessor;
                paired.Add(child);
            }
            if (result == ResultCode.OK && mode == Mode.Import && !suppressDeletion)
                foreach (Node extra in node.Children.Where(c => !paired.Contains(c)).ToList())
                {
                    // only what the adapter can delete (with what lies below it) is deleted; the rest stays
                    if (CSAdapterMediator.CanDeepDelete(Index, target.Environment, extra.Handle) != ResultCode.OK)
                        continue;
                    result = CSAdapterMediator.ObjectDelete(Index, target.Environment, (target.Top.Children.FirstOrDefault() ?? extra).Handle, extra.Handle);
                    if (result != ResultCode.OK)
                        return result;
                    node.Children.Remove(extra);
                }
            return result;
        }

        /// <summary>
        /// Hands the adapter the master's relations its counterpart lacks, once all objects are imported (the related
        /// object's name is the path the adapter takes), and so on below; a warning (a main task the controller lacks)
        /// ends none of them and is the answer when nothing worse comes.
        /// </summary>
        private static ResultCode ImportRelations(Node master, Context target, Node node)
        {
            ResultCode result = ResultCode.OK, one;
            foreach (Link link in master.Relations.Where(l => !node.Relations.Any(r => r.Name == l.Name && r.Node.Name == l.Node.Name)))
                if ((one = CSAdapterMediator.RelationUpdate(Index, target.Environment, node.Handle, master.Handle, link.Name, link.Node.Name)) != ResultCode.OK && (result = one) != ResultCode.WARNING)
                    return result;
            var paired = new List<Node>();
            foreach (Node masterChild in master.Children)
            {
                Node child = Pair(masterChild, node, paired);
                paired.Add(child);
                if (child != null && (one = ImportRelations(masterChild, target, child)) != ResultCode.OK && (result = one) != ResultCode.WARNING)
                    return result;
            }
            return result;
        }

        /// <summary>
        /// The child of node that pairs with a master's child: objects of one key (a pin's connections) pair in their
        /// order, each with one master object (paired: those taken so far), one with the master's attributes first; an
        /// assignment only with one of its ConnectionType and partner (Source, Sink): an operand, a symbolic reference or
        /// a connection to another pin is another object, which the import makes.
        /// </summary>
        internal static Node Pair(Node masterChild, Node node, List<Node> paired)
        {
            return node.Children.Where(c => c.Key == masterChild.Key && !paired.Contains(c) && new[] { "ConnectionType", "Source", "Sink" }.All(a => c.Value(a) == masterChild.Value(a)))
                .OrderBy(c => masterChild.Attributes.All(a => c.Value(a.Name) == a.Value) ? 0 : 1).FirstOrDefault();
        }

        /// <summary>The root object of a tree that holds one, else the tree.</summary>
        private static Node Root(Node top)
        {
            return top.Children.Count == 1 ? top.Children[0] : top;
        }

        /// <summary>
        /// The object of a context that pairs with an object of another tree, as Import pairs them: the same keys from
        /// the roots down; null when the context has none.
        /// </summary>
        public static Node Counterpart(Node node, Context context)
        {
            var keys = new List<string>();
            Node top = node;
            for (; top.Parent != null; top = top.Parent)
                keys.Insert(0, top.Key);
            Node counterpart = Root(context.Top);
            foreach (string key in keys.Skip(Root(top) == top ? 0 : 1))
                if ((counterpart = counterpart.Children.FirstOrDefault(c => c.Key == key)) == null)
                    break;
            return counterpart;
        }

        /// <summary>
        /// Imports one side of a compared pair into the other when that side is an exchange file: objects only the
        /// source has are copied in, counterparts take the source's attributes, and with deletion the objects only the
        /// target has are removed (as the modes of Import say).
        /// </summary>
        public static void ImportIntoFile(DiffNode pair, bool firstToSecond, Mode mode, bool suppressDeletion)
        {
            Node master = firstToSecond ? pair.A : pair.B, node = firstToSecond ? pair.B : pair.A;
            if (master == null && mode == Mode.Import && !suppressDeletion)
                node.Parent.Children.Remove(node);
            if (master == null || node == null)
                return;
            if (mode != Mode.OnlyNew)
                node.Attributes = master.Attributes.ToList();
            foreach (DiffNode child in pair.Children.ToList())
                if ((firstToSecond ? child.B : child.A) == null)
                    node.Children.Add(Copy(firstToSecond ? child.A : child.B, node));
                else
                    ImportIntoFile(child, firstToSecond, mode, suppressDeletion);
        }

        private static Node Copy(Node master, Node parent)
        {
            Node node = new Node()
            {
                Handle = new AutomationObjectSmartPointer() { AddressType = FileAddressType, Handle = ++s_NextFileObject },
                Parent = parent, Type = master.Type, SpecializedType = master.SpecializedType, Name = master.Name,
                Attributes = master.Attributes.ToList(), Relations = master.Relations.ToList()
            };
            s_FileObjects[node.Handle.Handle] = node;
            node.Children.AddRange(master.Children.Select(c => Copy(c, node)));
            return node;
        }

        /// <summary>Hands the adapter the master's attributes whose values the target object does not have.</summary>
        private static ResultCode UpdateAttributes(Node master, Context target, Node node)
        {
            List<AutomationObjectAttribute> changed = master.Attributes.Where(a => node.Value(a.Name) != a.Value).ToList();
            if (changed.Count == 0)
                return ResultCode.OK;
            ResultCode result = CSAdapterMediator.AttributesUpdate(Index, target.Environment, node.Handle, master.Handle, changed);
            if (result == ResultCode.OK)
                ReadAttributes(target, node);
            return result;
        }

        #endregion
    }
}
