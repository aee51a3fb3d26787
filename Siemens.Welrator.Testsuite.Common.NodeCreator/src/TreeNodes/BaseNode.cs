namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Xml;

	using Siemens.Automation.CommonServices.TextEditor;
	using Siemens.Automation.CommonServices.TextEditor.Tree;
	using Siemens.Welrator.Testsuite.Common.NodeCreator.UIdSupport;
	using Siemens.Welrator.Testsuite.Common.NodeCreator.UIdSupport.Internal;

	/// <summary>
	/// Base class of all Tree nodes.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Base node class so we want all these references")]
	public class BaseNode : PLINode
	{
		/// <summary>
		/// Keeps track of UId creation
		/// </summary>
		internal static ITextEditorUIdProvider UIdProvider { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseNode"/> class.
		/// </summary>
		/// <param name="plLogic">Container object</param>
		public BaseNode(IPLLogic plLogic)
			: base(plLogic)
		{
			// All nodes share one static provider, created by the first node constructed.
			if (UIdProvider == null)
			{
				UIdProvider = new UIdProvider(new CommonUIdProvider());
			}

			// HasUId is virtual and read from the base constructor. Overrides must therefore not
			// depend on state set in derived constructor bodies, which have not run yet.
			if (this.HasUId)
			{
				this.UId = UIdProvider.GetNewUId();
			}
		}

		/// <summary>
		/// Returns xml tag used for serializing xml representation. Implements PLINode inherited abstract
		/// method XmlTag
		/// </summary>
		public override string XmlTag
		{
			get
			{
				return "Base";
			}
		}

		/// <summary>
		/// Gets nearest node up the hierarchy which represents a new context. Convenient except for
		/// error handling cause errors will not attach to root node
		/// </summary>
		public BaseNode Context
		{
			get
			{
				BaseNode node = this;
				// Starts at this node itself. Returns null if the chain ends, or reaches a parent
				// that is not a BaseNode, before any logical root.
				while (node != null
					&& !node.IsLogicalRoot)
				{
					node = node.Parent as BaseNode;
				}

				return node;
			}
		}

		/// <summary>
		/// Retrieves valid node from passed xml reader.
		/// </summary>
		/// <param name="reader">xml reader</param>
		/// <returns>Valid node (if any) for nodetype as defined in xml reader.</returns>
		public override PLINode XmlReadNode(XmlReader reader)
		{
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			// Names that are not NodeType members resolve to NodeType.Blank, and are then looked
			// up like any other type.
			NodeType nodeType = this.RetrieveEnumeratorFromValue(typeof(NodeType), reader.Name);
			// Types without a factory entry yield null instead of throwing.
			if (!NodeCreatorFactory.NodeDefinition.ContainsKey(nodeType))
			{
				return null;
			}

			return NodeCreatorFactory.NodeDefinition[nodeType](this.PLLogic);
		}

		/// <summary>
		/// This method (always) has to be called (non-virtual)
		/// first within the XmlWriteAttribute() method
		/// of any derived classes or it will throw.
		/// </summary>
		/// <param name="writer">Xml writer.</param>
		public override void XmlWriteAttributes(XmlWriter writer)
		{
			if (writer == null)
			{
				throw new ArgumentNullException("writer");
			}

			base.XmlWriteAttributes(writer);
		}

		/// <summary>
		/// This method (always) has to be called
		/// first within the XmlReadAttribute() overload
		/// of any derived classes or it will throw.
		/// </summary>
		/// <param name="reader">Xml reader.</param>
		public override void XmlReadAttributes(XmlReader reader)
		{
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			base.XmlReadAttributes(reader);
		}

		private NodeType RetrieveEnumeratorFromValue(Type toEnumType, string value)
		{
			// Checking the base type first keeps Enum.IsDefined from throwing on non-enum types.
			// The name match is case-sensitive.
			if (toEnumType != null && toEnumType.BaseType == typeof(Enum)
				&& Enum.IsDefined(toEnumType, value))
			{
				return (NodeType)Enum.Parse(toEnumType, value);
			}

			return NodeType.Blank;
		}

		/// <summary>
		/// Gets a value indicating whether unique identifier is allowed.
		/// Implements PLINode inherited virtual property HasUId
		/// </summary>
		public override bool HasUId
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets ClassType of the tree node.
		/// </summary>
		public virtual NodeType ClassType { get; }

		/// <summary>
		/// Gets or sets a value indicating whether HasError in any nodes of tree
		/// If true  - incomplete statements red squiggle error.
		/// </summary>
		public bool HasError
		{
			get
			{
				// HasError maps only to the Parser error class. The setter adds or removes just
				// that class.
				return base.HasErrorClass(PLIErrorClass.Parser);
			}

			set
			{
				if (value)
				{
					base.AddErrorClass(PLIErrorClass.Parser);
				}
				else
				{
					base.RemoveErrorClass(PLIErrorClass.Parser);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether HasSemanticError in any nodes of tree
		/// If true - Semantic error green squiggle error.
		/// </summary>
		public bool HasSemanticError
		{
			get
			{
				return base.HasErrorClass(PLIErrorClass.Semantic);
			}

			set
			{
				if (value)
				{
					base.AddErrorClass(PLIErrorClass.Semantic);
				}
				else
				{
					base.RemoveErrorClass(PLIErrorClass.Semantic);
				}
			}
		}

		/// <summary>
		/// Query draw squiggle style id
		/// </summary>
		/// <returns>draw squiggle style id</returns>
		public override int DrawSquiggleStyleID
		{
			get
			{
				// Stays Undefined when no error node is found. An error found below selects the
				// imperative styles, any other location the default ones, with green variants for
				// semantic errors.
				PLIDrawSquiggleStyleID result = PLIDrawSquiggleStyleID.Undefined;
				PLIErrorNodeLocation location;
				IPLINode node = this.GetErrorNode(PLIErrorClass.Any, out location);
				if (node == null)
				{
					return (int)result;
				}

				if (location == PLIErrorNodeLocation.Below)
				{
					result = node.HasErrorClass(PLIErrorClass.AnySemantic) ? PLIDrawSquiggleStyleID.GreenImperative : PLIDrawSquiggleStyleID.Imperative;
				}
				else
				{
					result = node.HasErrorClass(PLIErrorClass.AnySemantic) ? PLIDrawSquiggleStyleID.GreenDefault : PLIDrawSquiggleStyleID.Default;
				}

				return (int)result;
			}
		}

		/// <summary>
		/// Get error node associated with errorClass
		/// </summary>
		/// <param name="errorClass">error class</param>
		/// <param name="errorNodeLocation">error location</param>
		/// <returns>error node</returns>
		public override IPLINode GetErrorNode(PLIErrorClass errorClass, out PLIErrorNodeLocation errorNodeLocation)
		{
			IPLINode result = null;
			errorNodeLocation = PLIErrorNodeLocation.NotFound;

			// if there are errors of class associated with this node
			// return node
			if (this.HasErrorClass(errorClass))
			{
				result = this;
				errorNodeLocation = PLIErrorNodeLocation.Occurred;
			}
			else
			{
				// otherwise, check, if there are enclosing nodes with errors of class
				// return node
				if (this.TextLength > 0 && !this.IsWhitespace && !this.IsComment)
				{
					for (PLINode parent = this.Parent; parent != null && !(parent is TreeNodes.StatementNodes.StatementNode); parent = parent.Parent)
					{
						if (parent.HasErrorClass(errorClass))
						{
							result = parent;
							errorNodeLocation = PLIErrorNodeLocation.Enclosing;
							break;
						}
					}
				}
			}

			// finaly, if nothing found, check next empty error node, which is expected to be created
			// return node
			if (result != null)
			{
				return result;
			}

			// Location becomes Below only if an empty error node is found. Otherwise it stays
			// NotFound and null is returned.
			result = this.NextEmptyErrorNode(errorClass);
			if (result != null)
			{
				errorNodeLocation = PLIErrorNodeLocation.Below;
			}

			return result;
		}
	}
}
