using System;
using System.Collections.Generic;
using System.Text;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
	/// <summary>
	/// Provides support for paths between objects.
	/// Similar to file names using path elements separated
	/// by slashes, a basic support for relative paths using
	/// '.' (current directory) and '..' (parent directory) functions.
	/// </summary>
	/// <remarks>
	/// <see cref="GetPath(IDomainObject)"/> and <see cref="GetPath(IDomainObject,IDomainObject)"/>
	/// return the path between two objects, which can be used with <see cref="ParsePath"/>
	/// to retrieve the target object back. But when path names contain special characters
	/// like '/\."$ or spaces at the beginning or end, they must be quoted/escaped using
	/// <see cref="EscapeName"/>.
	/// </remarks>
	public static class PathHelper
	{
		// Name of the logical path property view, which is managed by GenericBrowserHelper
		internal const string ViewName = "FunctionCharts.LogicalPath";

		// Path lexical analysis and validation
		private const string MemberSeparators = ".";
		/// <summary>
		/// The first character is the separator that FormatPath writes between child elements.
		/// SplitPath accepts either character, so paths written with the other one still parse.
		/// </summary>
		private const string ChildSeparators = @"/\";
		/// <summary>
		/// This must stay the union of MemberSeparators and ChildSeparators. SplitPath keeps
		/// reading names only while the separator is in this set, and EscapeName quotes any name
		/// containing one of these characters.
		/// </summary>
		private const string PathSeparators = ".\u002f\u005c";
		private const char EscapeChar = '\u0024';
		/// <summary>
		/// These characters are escaped both inside and outside quotes, because ReadNameChars
		/// always stops at a double quote.
		/// </summary>
		private const string MustEscape = "\"\u0024";
		/// <summary>
		/// This must include every character of MustEscape, or ReadNameChars rejects the output of
		/// EscapeName.
		/// </summary>
		private const string CanEscape = ".\u002f\u005c\"\u0024";

		/* Browser behavior */
		// GenericBrowser.ResetViewScope()
		private const string Style_Hidden = "Hidden";
		// GenericBrowser.DefineViewScope()
		private const string Style_Member = "Member";
		// GenericBrowser.DefineViewScope()
		private const string Style_Public = "Public";
		// GenericBrowser.DefineViewScope()
		private const string Style_Private = "Private";
		// GenericBrowsableHelper.GetChildren(), GenericBrowserHelper.GetChildrenCollection()
		private const string Scope_Children = "Children";
		// GenericBrowsableHelper.GetChildren(), GenericBrowserHelper.GetChildrenCollection()
		private const string Scope_Members = "Members";

		#region Create paths

		/// <summary>
		/// Returns the path to another object.
		/// </summary>
		/// <param name="pathObject">this context</param>
		/// <returns>when null, no path available</returns>
		public static string GetPath(this IDomainObject pathObject)
		{
			// The adapter is never null because of the constant fallback. The result is null only
			// when the adapter's value is not a string.
			IPropertyAdapter adapter = GetPathAdapter(pathObject);
			return adapter.PropertyValue as string;
		}

		/// <summary>
		/// Returns a path from one object to another.
		/// </summary>
		/// <param name="pathObject">this context</param>
		/// <param name="contextObject">other object</param>
		/// <returns>when null, no relative path available</returns>
		public static string GetPath(this IDomainObject pathObject, IDomainObject contextObject)
		{
			IPropertyAdapter adapter = GetPathAdapter(pathObject, contextObject);
			return adapter.PropertyValue as string;
		}

		/// <summary>
		/// Returns a path from a node to another object.
		/// </summary>
		/// <param name="pathObject">this context</param>
		/// <param name="contextNode">other node</param>
		/// <returns>when null, no relative path available</returns>
		public static string GetPath(this IDomainObject pathObject, IBrowsable contextNode)
		{
			IPropertyAdapter adapter = GetPathAdapter(pathObject, contextNode);
			return adapter.PropertyValue as string;
		}

		/// <summary>
		/// Returns the adapter for the path to another object.
		/// </summary>
		/// <param name="pathObject">this context</param>
		/// <returns>returned adapter could not be changed</returns>
		public static IPropertyAdapter GetPathAdapter(this IDomainObject pathObject)
		{
			return GetPathAdapterWithContextProvider(pathObject, null);
		}

		/// <summary>
		/// Returns the adapter for a path from one object to another.
		/// </summary>
		/// <param name="pathObject">this context</param>
		/// <param name="contextObject">other object</param>
		/// <returns>returned adapter could not be changed</returns>
		public static IPropertyAdapter GetPathAdapter(this IDomainObject pathObject, IDomainObject contextObject)
		{
			// The lambda defers finding the context node until the adapter supplies a generic
			// browser.
			return (contextObject != null) ?
				GetPathAdapterWithContextProvider(pathObject,
					(gb) => GetContextNode(gb, contextObject)) :
				GetPathAdapterWithContextProvider(pathObject, null);
		}

		/// <summary>
		/// Returns the adapter for a path from a node to another object.
		/// </summary>
		/// <param name="pathObject">this context</param>
		/// <param name="contextNode">other node</param>
		/// <returns>returned adapter could not be changed</returns>
		public static IPropertyAdapter GetPathAdapter(this IDomainObject pathObject, IBrowsable contextNode)
		{
			return (contextNode != null) ?
				GetPathAdapterWithContextProvider(pathObject, (gb) => contextNode) :
				GetPathAdapterWithContextProvider(pathObject, null);
		}

		/// <summary>
		/// Fallback order: the logical path view, then the name adapter of the browsable node, then
		/// the constant "???". The context provider applies only to a PropertyAdapterLogicalPath.
		/// Any other adapter ignores it.
		/// </summary>
		private static IPropertyAdapter GetPathAdapterWithContextProvider(
			IDomainObject pathObject,
			Func<IGenericBrowser, IBrowsable> contextNodeProvider)
		{
			// Search standard path
			IPropertyAdapter adapter = Tools.GetPropertyContainer(pathObject)?[ViewName];
			if (contextNodeProvider != null)
			{
				if (adapter is PropertyAdapterLogicalPath logicalPath)
				{
					adapter = logicalPath.GetAdapterWithContext(contextNodeProvider);
				}
			}

			// Search alternative paths
			return adapter ??
				// Use a name adapter if this object is browsable
				BrowsableHelper.GetNameAdapter(Tools.GetService<IBrowsable>((IServiceProvider)pathObject)) ??
				// Return a constant
				new PropertyAdapterConstant(ViewName, pathObject, typeof(string), "???");
		}

		#endregion

		#region Parse paths

		/// <summary>
		/// Parses a literal path that was generated by <see cref="GetPath(IDomainObject)"/>.
		/// </summary>
		/// <param name="path">the path generated by <see cref="GetPath(IDomainObject)"/>, must not be null</param>
		/// <param name="contextObject">OOP context</param>
		/// <param name="relativeOnly">relativeOnly limits to relative paths</param>
		/// <param name="obj">the associated object</param>
		/// <returns>OK if found, object is the associated object</returns>
		public static IEsResult ParsePath(string path, IDomainObject contextObject, bool relativeOnly, out IDomainObject obj)
		{
			obj = null;
			List<string> names;
			List<LogicalPathNodeType> nodeTypes;
			bool rooted;
			IEsResult result = SplitPath(path, out names, out nodeTypes, out rooted);
			if (!result.IsOK)
			{
				return result;
			}

			// Cannot evaluate empty path
			if (names.Count == 0)
			{
				return new EsResult(ResultCode.LDP_informationIncomplete, 0);
			}

			// All lookups and the mapping to a domain object must happen before the view is
			// disposed.
			using (GenericBrowserView bv = new GenericBrowserView(Tools.GetWorkingContext((IServiceProvider)contextObject), ViewName))
			{
				IGenericBrowser genericBrowser = bv.GenericBrowser;
				// This throws InvalidOperationException when no object up the parent chain is
				// browsable with a relation.
				IBrowsable parent = GetContextNode(genericBrowser, contextObject);

				if (rooted)
				{
					// Fail if not allowed
					if (relativeOnly)
					{
						return new EsResult(ResultCode.LDP_informationIncomplete, 0);
					}

					// Get parent using the root node
					parent = GetRootNode(genericBrowser, parent, null);
					// After stepping to the root, the first name is looked up only under the root,
					// not through the whole hierarchy.
					relativeOnly = true;
				}

				int index = 0;

				// Only the first element searches the context node and its ancestors, with
				// member-to-child fallback. Later elements must match strictly under the previous
				// one.
				if (!relativeOnly)
				{
					// Evaluate path whole hierarchy
					parent = LookupPathElementInHierarchy(genericBrowser, parent, names[0], nodeTypes[0]);
					if (parent == null)
					{
						// Head not found
						return new EsResult(ResultCode.LDP_pathNotFound, path);
					}
					index = 1;
				}

				// Evaluate tail path
				while (index < names.Count)
				{
					parent = LookupPathElement(genericBrowser, parent, names[index], nodeTypes[index], false);
					if (parent == null)
					{
						// Tail not found
						return new EsResult(ResultCode.LDP_pathNotFound, path);
					}
					index++;
				}

				// Return mapped result
				obj = Tools.MapToDomainObject(parent);
				if (obj == null)
				{
					return new EsResult(ResultCode.LDP_pathNotFound, path);
				}

			} // Dispose generic browser view

			return EsResult.OK;
		}

		/// <summary>
		/// Splits the path into names and node types.
		/// Performs lexical analysis and validation of a file path.
		/// On error, performs a minimum error recovery to return name list and node types up to the error.
		/// </summary>
		/// <param name="path">the path, which must not be null</param>
		/// <param name="parts">returned names, on error contains a list until error</param>
		/// <param name="nodeTypes">returned node types</param>
		/// <param name="rooted">whether the path is rooted</param>
		/// <returns>result</returns>
		public static IEsResult SplitPath(string path, out List<string> parts, out List<LogicalPathNodeType> nodeTypes, out bool rooted)
		{
			// Initialize outputs
			parts = new List<string>();
			nodeTypes = new List<LogicalPathNodeType>();
			rooted = false;

			// Trim whitespaces (no escaping with "")
			if (path == null)
			{
				path = string.Empty;
			}
			// Null is treated as empty, so it yields LDP_pathEmpty. It never throws.
			path = path.Trim();

			// Handle empty
			if (path.Length == 0)
			{
				// This keeps the rule that the lists hold one entry per element read, including
				// the failing one.
				parts.Add(string.Empty);
				nodeTypes.Add(LogicalPathNodeType.NoPath);
				return new EsResult(ResultCode.LDP_pathEmpty);
			}

			StringBuilder buffer = new StringBuilder(path.Length);

			// Determine first node
			int index;
			LogicalPathNodeType nodeType;
			// For example, "/Chart/Sheet.Block" is rooted, with names [Chart, Sheet, Block] and
			// types [ChildPath, ChildPath, MemberPath].
			if (IsAny(path[0], ChildSeparators))
			{
				rooted = true;
				index = 1;
				nodeType = LogicalPathNodeType.ChildPath;
			}
			// Handle path searching up the hierarchy (.../xxx)
			else if (path.Length >= 4 && path.StartsWith("...", StringComparison.Ordinal) && IsAny(path[3], ChildSeparators))
			{
				index = 4;
				nodeType = LogicalPathNodeType.ChildPath;
			}
			else
			{
				index = 0;
				// A path without a prefix starts with a member element. For example, "A.B" gives
				// [A, B], both MemberPath.
				nodeType = LogicalPathNodeType.MemberPath;
			}

			// Loop over names / parts
			char lastSeparator;
			do
			{
				buffer.Length = 0;

				// Read name
				if (index < path.Length)
				{
					IEsResult readResult;
					if (path[index] == '"')
					{
						++index;
						// Inside quotes, separators are part of the name. Reading stops only at a
						// double quote or at the end.
						readResult = ReadNameChars(path, ref index, true, buffer);

						// Skip double quote
						++index;
					}
					else
					{
						readResult = ReadNameChars(path, ref index, false, buffer);
					}
					if (!readResult.IsOK)
					{
						// Error - add part of the result for recovery
						parts.Add(string.Empty);
						nodeTypes.Add(nodeType);
						return readResult;
					}
				}

				// Assert name
				string name = buffer.ToString().Trim();
				// Error - add part of the result for recovery
				if (name.Length == 0)
				{
					parts.Add(string.Empty);
					nodeTypes.Add(nodeType);
					// An empty name is reported here. For example, "A//B" or a trailing "A/"
					// reaches this point with an empty buffer.
					return new EsResult(ResultCode.LDP_informationIncomplete, index + 1);
				}
				parts.Add(name);
				nodeTypes.Add(nodeType);

				// Skip whitespaces after name
				for (;;)
				{
					if (index >= path.Length)
					{
						// End of path
						return EsResult.OK;
					}
					// The first non-whitespace character after a name is consumed as its
					// separator.
					lastSeparator = path[index++];

					if (!char.IsWhiteSpace(lastSeparator)) break;
				}

				// Evaluate separators for the next loop iteration
				nodeType = IsAny(lastSeparator, MemberSeparators) ?
					LogicalPathNodeType.MemberPath : LogicalPathNodeType.ChildPath;
			}
			while (IsAny(lastSeparator, PathSeparators));

			// Handle invalid character after name
			return new EsResult(ResultCode.LDP_informationIncomplete, index);
		}

		/// <summary>
		/// Escapes a path name for use with <see cref="ParsePath"/>.
		/// </summary>
		/// <param name="name">the path name to escape, may be null</param>
		/// <returns>escaped name</returns>
		public static string EscapeName(string name)
		{
			// Check for null
			if (name == null)
			{
				// For example, "a.b" becomes "a.b" wrapped in double quotes. A name with only a
				// double quote is escaped without quotes.
				return string.Empty;
			}

			bool needsQuotes;
			if (ContainsAny(name, PathSeparators))
			{
				// Needs quotes
				needsQuotes = true;
			}
			// Check for characters that must be escaped
			else if (ContainsAny(name, MustEscape))
			{
				// Needs no quotes
				needsQuotes = false;
			}
			else
			{
				// No change needed
				return name;
			}

			// Append special characters with an escape char
			StringBuilder buffer = new StringBuilder(name.Length * 2);
			if (needsQuotes)
			{
				buffer.Append('"');
			}
			for (int i = 0; i < name.Length; i++)
			{
				char c = name[i];
				if (IsAny(c, MustEscape))
				{
					buffer.Append(EscapeChar);
				}
				buffer.Append(c);
			}
			if (needsQuotes)
			{
				buffer.Append('"');
			}
			return buffer.ToString();
		}

		#endregion

		#region Retrieve path elements

		/// <summary>
		/// Retrieves the path elements for a node.
		/// </summary>
		/// <param name="pathObject">path object to get the path for</param>
		/// <returns>ordered path elements, null on error</returns>
		public static IEnumerable<IBrowsable> GetBrowsablePath(IDomainObject pathObject)
		{
			IWorkingContext context = Tools.GetWorkingContext((IServiceProvider)pathObject);
			using (var genericBrowserView = new GenericBrowserView(context, ViewName))
			{
				// Stack enumeration yields the topmost node first and the node of pathObject last.
				return GetPathNodes(
					genericBrowserView.GenericBrowser,
					Tools.GetService<IBrowsable>((IServiceProvider)pathObject),
					null);
			}
		}

		#endregion

		#region Sheet info

		/// <summary>
		/// Retrieves the address of an object as seen by the user.
		/// </summary>
		/// <param name="pathObject">path object to get the address for</param>
		/// <returns>address, relative to a containing sheet if available</returns>
		public static string GetAddress(IDomainObject pathObject)
		{
			IPropertyAdapter adapter = GetAddressAdapter(pathObject);
			return adapter.PropertyValue as string;
		}

		/// <summary>
		/// Retrieves an adapter for the address of an object as seen by the user.
		/// </summary>
		/// <param name="pathObject">path object to get the address adapter for</param>
		/// <returns>returned adapter could not be changed</returns>
		public static IPropertyAdapter GetAddressAdapter(IDomainObject pathObject)
		{
			// Search standard path
			IPropertyAdapter adapter = Tools.GetPropertyContainer(pathObject)?["FunctionCharts.Address"];
			// Fallback order: the address property, then sheet info from the object or its
			// Expression, then an empty constant.
			if (adapter == null)
			{
				// Search alternative paths
				adapter =
					GetSheetInfoAdapter("FunctionCharts.Address", pathObject) ??
					// Return a constant
					new PropertyAdapterConstant("FunctionCharts.Address", pathObject, typeof(string), string.Empty);
			}
			return adapter;
		}

		#endregion

		#region Internals

		/// <summary>
		/// The default branch (NoPath, Restricted) does not call ResetViewScope before defining
		/// both scopes.
		/// </summary>
		internal static void SetViewScope(IGenericBrowser genericBrowser, LogicalPathNodeType nodeType)
		{
			switch (nodeType)
			{
				case LogicalPathNodeType.ChildPath:
					genericBrowser.ResetViewScope();
					genericBrowser.DefineViewScope(Scope_Children);
					break;
				case LogicalPathNodeType.MemberPath:
					genericBrowser.ResetViewScope();
					genericBrowser.DefineViewScope(Scope_Members);
					break;
				default:
					genericBrowser.DefineViewScope(Scope_Children, Scope_Members);
					break;
			}
		}

		/// <summary>
		/// Nodes run from pathNode up to the root, or up to contextNode if it is an ancestor, in
		/// which case it is pushed last. The stack therefore enumerates root or context first,
		/// which FormatPath skips. pathNode itself is never compared with contextNode.
		/// </summary>
		internal static IEnumerable<IBrowsable> GetPathNodes(IGenericBrowser genericBrowser, IBrowsable pathNode, IBrowsable contextNode)
		{
			// Collect in reverse order
			Stack<IBrowsable> collection = new Stack<IBrowsable>();

			// Use browsables to avoid losing context
			while (pathNode != null)
			{
				// Save current node
				collection.Push(pathNode);

				// Get parent of the current node
				pathNode = genericBrowser.GetParent(pathNode);

				// Check matching
				if ((pathNode != null) && (pathNode.Equals(contextNode)))
				{
					// Add matching context node
					collection.Push(contextNode);

					// Abort loop
					break;
				}
			}

			// Done
			return collection;
		}

		/// <summary>
		/// This returns contextNode when it is a proper ancestor, otherwise the topmost node. A
		/// null pathNode gives null.
		/// </summary>
		internal static IBrowsable GetRootNode(IGenericBrowser genericBrowser, IBrowsable pathNode, IBrowsable contextNode)
		{
			IBrowsable lastNode = null;

			// Use browsables to avoid losing context
			while (pathNode != null)
			{
				// Save current node
				lastNode = pathNode;

				// Get parent of the current node
				pathNode = genericBrowser.GetParent(pathNode);

				// Check matching
				if ((pathNode != null) && (pathNode.Equals(contextNode)))
				{
					return contextNode;
				}
			}

			// Done
			return lastNode;
		}

		/// <summary>
		/// This climbs domain parents until a browsable node with at least one relation is found. A
		/// null contextObject throws immediately.
		/// </summary>
		internal static IBrowsable GetContextNode(IGenericBrowser genericBrowser, IDomainObject contextObject)
		{
			// Initial scope is all objects
			SetViewScope(genericBrowser, LogicalPathNodeType.NoPath);

			// Lookup context node by itself and all parents
			while (contextObject != null)
			{
				// Get the browsable node of the object
				IBrowsable contextNode = Tools.GetService<IBrowsable>((IServiceProvider)contextObject);
				if ((contextNode != null) && 
					(genericBrowser.GetRelationNames(contextNode).Count > 0))
				{
					return contextNode;
				}

				contextObject = contextObject.GetParent();
			}

			// At least one object must be browsable and have a relation
			throw new InvalidOperationException("No context available for logical path");
		}

		/// <summary>
		/// The member-to-child fallback applies only to MemberPath with nodeTypeTolerant set. The
		/// browser keeps the view scope of the last attempt.
		/// </summary>
		internal static IBrowsable LookupPathElement(IGenericBrowser genericBrowser, IBrowsable parent, string name, LogicalPathNodeType nodeType, bool nodeTypeTolerant)
		{
			// Try view scope of the node type
			SetViewScope(genericBrowser, nodeType);
			IBrowsable node = LookupPathElement(genericBrowser, parent, name);

			// Fallback 1: Try all children, if allowed
			if ((node == null) && (nodeType == LogicalPathNodeType.MemberPath) && nodeTypeTolerant)
			{
				SetViewScope(genericBrowser, LogicalPathNodeType.ChildPath);
				node = LookupPathElement(genericBrowser, parent, name);
			}

			// Done
			return node;
		}

		/// <summary>
		/// For example, nodes [context, Chart (child), Block (member)] give ".../Chart.Block".
		/// Without the context match they give "/Chart.Block". A leading member element gets no
		/// separator or prefix.
		/// </summary>
		internal static string FormatPath(IGenericBrowser genericBrowser, IEnumerable<IBrowsable> nodes, IBrowsable contextNode)
		{
			StringBuilder builder = new StringBuilder(80);

			LogicalPathNodeType lastType = LogicalPathNodeType.NoPath;
			
			// The first node is skipped; when it is the context node, the path is prefixed with '...'
			bool theFirst = true;
			bool dotDots = false;
			foreach (IBrowsable node in nodes)
			{
				if (theFirst)
				{
					theFirst = false;
					dotDots = Equals(node, contextNode);
					continue;
				}

				// Retrieve node type from style of sub-tree nodes
				LogicalPathNodeType type = GetNodeType(genericBrowser, node);

				// Get name
				string name = null;
				// Hidden (NoPath) nodes are omitted entirely and leave lastType unchanged. A run
				// of restricted nodes therefore still collapses to one "..." across hidden ones.
				if (type == LogicalPathNodeType.ChildPath || type == LogicalPathNodeType.MemberPath)
				{
					// Keep name when accepted
					name = BrowsableHelper.GetName(node);
					name = EscapeName(name);
				}
				else if (type == LogicalPathNodeType.Restricted && lastType != LogicalPathNodeType.Restricted)
				{
					// Collapse consecutive restricted elements
					name = "...";
				}

				if (name != null)
				{
					if (type == LogicalPathNodeType.MemberPath)
					{
						if (builder.Length != 0)
						{
							builder.Append(MemberSeparators[0]);
						}
					}
					else if (builder.Length != 0)
					{
						builder.Append(ChildSeparators[0]);
					}
					else
					{
						// Prefix for paths relative to the context node
						if (dotDots)
						{
							builder.Append("...");
						}
						builder.Append(ChildSeparators[0]);
					}
					builder.Append(name);
					lastType = type;
				}
			}

			return builder.ToString();
		}

		#endregion

		#region Internal helpers

		/// <summary>
		/// Null parent or name gives null. With duplicates differing only in case, the first child
		/// in browser order wins.
		/// </summary>
		private static IBrowsable LookupPathElement(IGenericBrowser genericBrowser, IBrowsable parent, string name)
		{
			if (parent != null && name != null)
			{
				// Search matching child
				using (IBrowsableCollection children = genericBrowser.GetChildren(parent, default(BrowsableCollectionBehavior)))
				{
					if (children != null)
					{
						foreach (IBrowsable child in children)
						{
							// Compare name case-insensitive
							string childName = BrowsableHelper.GetName(child);
							if (name.Equals(childName, StringComparison.OrdinalIgnoreCase))
							{
								// Found sub-object
								return child;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The nearest ancestor that has a matching child wins.
		/// </summary>
		private static IBrowsable LookupPathElementInHierarchy(IGenericBrowser genericBrowser, IBrowsable parent, string name, LogicalPathNodeType nodeType)
		{
			// Search through the hierarchy
			while (parent != null)
			{
				// Try node type and MemberPath with fallback to ChildPath
				IBrowsable node = LookupPathElement(genericBrowser, parent, name, nodeType, true);
				if (node != null)
				{
					return node;
				}

				// Continue search with parent
				parent = genericBrowser.GetParent(parent);
			}

			// Nothing found
			return null;
		}

		private static LogicalPathNodeType GetNodeType(IGenericBrowser genericBrowser, IBrowsable node)
		{
			AccessArea requiredAccess = AccessArea.None;
			LogicalPathNodeType nodeType = LogicalPathNodeType.ChildPath;

			// Convert style to accepted access and node type
			// Loop from last to first
			if (genericBrowser != null)
			{
				IReadOnlyList<SubTreeStyle> styles = genericBrowser.GetSubTreeVisualStyles(node);
				// Entries are read from last to first, so the earliest Public or Private entry
				// determines the access. A Hidden entry anywhere returns NoPath at once.
				for (int i = styles.Count - 1; i >= 0; i--)
				{
					switch (styles[i].Style)
					{
						case Style_Hidden:
							// Hidden means unwanted
							return LogicalPathNodeType.NoPath;
						case Style_Member:
							// Change node type from child to member
							nodeType = LogicalPathNodeType.MemberPath;
							break;
						case Style_Public:
							// Add a required access area
							requiredAccess = AccessArea.Public;
							break;
						case Style_Private:
							// Change already added access area
							requiredAccess = AccessArea.Private;
							break;
					}
				}
			}

			// Check object access, because only object models support this access check
			if (requiredAccess != AccessArea.None)
			{
				// Sort out non-accessible
				if ((Tools.MapToDomainObject(node) is IDomainObjectInternal domainObject) &&
					(!domainObject.IsAccessible(requiredAccess)))
				{
					return LogicalPathNodeType.Restricted;
				}
			}

			// Done
			return nodeType;
		}

		// Lexical analysis

		private static IEsResult ReadNameChars(string s, ref int index, bool inQuotes, StringBuilder buffer)
		{
			// Loop until eos or end of path element
			while (index < s.Length && (s[index] != '"' && (inQuotes || !IsAny(s[index], PathSeparators))))
			{
				// Read regular or escape char
				if (s[index] == '\u0024')
				{
					// Escape char
					index++;
					// The escape character itself is not stored. A trailing one, or one before a
					// character outside CanEscape, is an error carrying index + 1.
					if (index >= s.Length || !IsAny(s[index], CanEscape))
					{
						return new EsResult(ResultCode.LDP_informationIncomplete, index + 1);
					}
				}
				// On return, index rests on the stopping quote or separator, or at the end, and
				// that character is not consumed.
				buffer.Append(s[index]);
				index++;
			}
			return EsResult.OK;
		}

		// Utility

		private static bool IsAny(char c, string chars)
		{
			return chars.IndexOf(c) >= 0;
		}

		private static bool ContainsAny(string s, string chars)
		{
			foreach (char c in s)
			{
				if (IsAny(c, chars))
				{
					return true;
				}
			}
			return false;
		}

		#endregion

		private static IPropertyAdapter GetSheetInfoAdapter(string name, IDomainObject pathObject)
		{
			// Valid as positionable itself
			IPositionable sheetInfo = Tools.GetService<IPositionable>((IServiceProvider)pathObject);
			if (sheetInfo == null)
			{
				sheetInfo = (pathObject as Expression)?.GetAssociatedPositionable(RefTypes.None, false);
			}
			if (sheetInfo == null)
			{
				// Error
				return null;
			}
			// Return adapter created on demand
			return new PropertyAdapterSheetInfo(name, sheetInfo);
		}
	}
}
