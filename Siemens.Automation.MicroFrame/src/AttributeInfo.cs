/*
 * Describes one attribute of a micro object type and fills it from a metadata reader, either
 * directly (Load) or by mapping it onto an attribute of a core object type (LoadCoreBased). Load
 * reads the name, id and flags, then resolves an optional data type, which may use a namespace
 * prefix. It then reads the optional DefaultValue and NameService child elements in that order.
 * The constructor only records the owning type, and each load method adds the instance to that
 * type. Afterwards, ValidateValue checks written values against the resolved type and default.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.MicroFrame.NameService;
using NS = Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.MicroFrame
{
	internal sealed class AttributeInfo : IMicroAttributeInfo
	{
		public AttributeInfo(TypeInfo objectType)
		{
			this.m_ObjectType = objectType;
		}

		[SuppressMessage("Microsoft.Design", "CA1062")]
		public override string ToString()
		{
			return string.Format("MicroAttributeInfo({0})", this.Name);
		}

		public string Name
		{
			get { return this.m_Name; }
		}

		public MicroAttributeId Id
		{
			get { return this.m_Id; }
		}

		public TypeInfo ObjectType
		{
			get { return this.m_ObjectType; }
		}

		public System.Type DataType
		{
			get { return this.m_DataType; }
		}

		public object DefaultValue
		{
			get { return this.m_DefaultValue; }
		}

		public NameServiceScope NameServiceScope
		{
			get { return this.m_NameServiceScope; }
		}

		public char NameServiceSeparator
		{
			get { return this.m_NameServiceSeparator; }
		}

		public int NameServiceLength
		{
			get { return this.m_NameServiceLength; }
		}

		public NS.IAttributeSetInfo CoreAttributeSet
		{
			get { return this.m_CoreAttributeSet; }
		}

		public int CoreAttributeIndex
		{
			get { return this.m_CoreAttributeIndex; }
		}

		public string CoreAttributeName
		{
			get { return this.m_CoreAttributeName; }
		}

		/// <summary>
		/// Returns what should be stored, with null standing for the default. For an int attribute
		/// with default 0, writing 0 returns null and writing 5 returns 5. Writing 5L throws,
		/// because the runtime types must match exactly and no widening or subclass is accepted. A
		/// null value, or any value for an untyped attribute, passes through unchanged.
		/// </summary>
		public object ValidateValue(object value)
		{
			// You can still read a Micro attribute that has no data type.
			// You will get the value that was stored with it.
			if (value != null && this.m_DataType != null)
			{
				// Default values are better represented with locally null references.
				// We will not update the attribute if the same default value is written.
				if (value.Equals(this.m_DefaultValue))
					return null;

				// Would be too expensive to check for this on every write.
				if (value.GetType() != this.m_DataType)
					throw ValueTypeMismatch();
			}

			return value;
		}

		/// <summary>
		/// Returns the exception rather than throwing it, so callers write throw
		/// ValueTypeMismatch(). It reads m_DataType.FullName, so it expects a typed attribute.
		/// </summary>
		public Exception ValueTypeMismatch()
		{
			return new ArgumentException(
				string.Format(
					"Attribute '{0}' of '{1}': Value must be of type '{2}'",
					this.m_Name, this.m_ObjectType.FullName, this.m_DataType.FullName));
		}

		public void Load(MetaInfo.LoadContext context)
		{
			var reader = context.Reader;

			this.m_Name = context.ParseName(reader.GetRequiredAttribute("name"), "name");
			// ParseInteger limits the id to 1..65535. When absent, private defaults to true and
			// obsolete to false.
			this.m_Id = new MicroAttributeId(context.ParseInteger(reader.GetRequiredAttribute("id"), 1, 65535, "id"));
			this.m_Private = context.ParseBoolean(reader.GetAttribute("private"), "private", true);
			this.m_Obsolete = context.ParseBoolean(reader.GetAttribute("obsolete"), "obsolete", false);
			// Registration happens before the type and child elements are read, so the owning type
			// already holds this instance if a later step throws.
			this.m_ObjectType.AddAttribute(this);

			var dataTypeName = reader.GetAttribute("type");
			if (dataTypeName != null)
			{
				// A split count of 2 keeps everything after the first colon: "xs:int" gives prefix
				// "xs" and name "int", and "a:b:c" gives "a" and "b:c". A name without a colon
				// resolves with a null URI, which matches only the full class names in
				// ResolveDataType.
				var parts = dataTypeName.Split(new char[] { ':' }, 2);
				if (parts.Length == 2)
				{
					var uri = reader.LookupNamespace(parts[0]);
					this.m_DataType = AttributeInfo.ResolveDataType(uri, parts[1]);
				}
				else
				{
					this.m_DataType = AttributeInfo.ResolveDataType(null, parts[0]);
				}

				if (this.m_DataType == null)
					throw reader.NewException(string.Format("Unknown data type: '{0}'", dataTypeName));
			}

			// Child elements are read in a fixed order: DefaultValue first, then NameService. If
			// ReadNextElement still finds an element, it is an extra or out-of-order element and
			// is rejected.
			reader.EnterElement();

			if (reader.ReadOptionalElement("DefaultValue"))
			{
				if (this.m_DataType == null)
					throw reader.NewException("Default value cannot be specified for attribute without defined type");

				// The text is parsed with the invariant culture, so a double default is written as
				// "1.5" whatever the current culture is. Only NotSupportedException is turned into
				// a reader error; other converter exceptions propagate.
				var converter = TypeDescriptor.GetConverter(this.m_DataType);
				if (converter == null)
					throw reader.NewException(string.Format("Default values are not supported for data type '{0}'", dataTypeName));

				var content = reader.ReadContent();
				try
				{
					var value = converter.ConvertFromInvariantString(content);
					this.m_DefaultValue = context.ShareValue(value);
				}
				catch (NotSupportedException)
				{
					throw reader.NewException(string.Format("Invalid default value: '{0}'", content));
				}
			}

			if (reader.ReadOptionalElement("NameService"))
			{
				// Since m_DataType is null for an untyped attribute, this also rejects NameService
				// on attributes with no type.
				if (this.m_DataType != typeof(string))
					throw reader.NewException("NameService supports data type 'string' only");

				this.m_NameServiceScope = AttributeInfo.LoadNameServiceScope(context);
				this.m_NameServiceSeparator = AttributeInfo.LoadNameServiceSeparator(context);
				this.m_NameServiceLength = AttributeInfo.LoadNameServiceLength(context);
			}

			if (reader.ReadNextElement())
				throw reader.NewUnexpectedElementException();

			reader.LeaveElement();
		}

		public void LoadCoreBased(MetaInfo.LoadContext context, NS.IObjectTypeInfo coreObjectType)
		{
			var reader = context.Reader;

			var coreRef = reader.GetRequiredAttribute("coreRef");
			// The name comes from coreRef, combined with the optional name attribute by
			// MakeElementName. No obsolete flag is read here, so m_Obsolete stays false.
			this.m_Name = MicroFrame.HostTypeInfo.MakeElementName(context, coreRef, reader.GetAttribute("name"));

			this.m_Id = new MicroAttributeId(context.ParseInteger(reader.GetRequiredAttribute("id"), 1, 65535, "id"));
			this.m_Private = context.ParseBoolean(reader.GetAttribute("private"), "private", true);
			this.m_ObjectType.AddAttribute(this);

			// With a null core type no mapping is attempted, and the core fields keep their
			// defaults (null set, index 0, null name).
			if (coreObjectType != null)
			{
				// "Interfaces.Access.Cos.Prio" -> ("Interfaces.Access.Cos", "Prio")
				int index = coreRef.LastIndexOf('.');
				// A coreRef with no dot cannot name an attribute set, so it falls through to the
				// error below.
				if (index >= 0)
				{
					var attributeSetName = coreRef.Substring(0, index);
					var attributeName = coreRef.Substring(index + 1);

					// "Interfaces.Access.Cos"
					var attributeSet = coreObjectType.AttributeSets[attributeSetName];
					if (attributeSet != null)
					{
						// For an expando set, the attribute is identified by name with index -1.
						// Otherwise it is identified by index with a null name. Consumers can use
						// the index sign to tell the two cases apart.
						if (attributeSet.ExpandoType != ObjectFrame.Meta.ExpandoType.None)
						{
							// This is expando, so there are no predefined attributes to map.
							this.m_CoreAttributeSet = attributeSet;
							this.m_CoreAttributeIndex = -1;
							this.m_CoreAttributeName = context.ShareString(attributeName);
						}
						else
						{
							// "Prio"
							var attribute = attributeSet.Attributes[attributeName];
							if (attribute != null)
							{
								this.m_CoreAttributeSet = attributeSet;
								this.m_CoreAttributeIndex = attribute.Index;
								this.m_CoreAttributeName = null;
							}
						}
					}
				}

				// We do this check immediately, because we want better error information and we need the coreObjectType object.
				if (this.m_CoreAttributeSet == null)
				{
					throw reader.NewException(string.Format(
						"CoreObject type '{0}' does not implement Attribute '{1}'", coreObjectType.FullName, coreRef));
				}
			}
		}

		/// <summary>
		/// The explicit interface members return the same fields as the public properties.
		/// IsPrivate and IsObsolete are reachable only through the interface.
		/// </summary>
		string IMicroAttributeInfo.Name
		{
			get { return this.m_Name; }
		}

		MicroAttributeId IMicroAttributeInfo.Id
		{
			get { return this.m_Id; }
		}

		[SuppressMessage("Microsoft.Design", "CA1005")]
		IMicroTypeInfo IMicroAttributeInfo.ObjectType
		{
			get { return this.m_ObjectType; }
		}

		Type IMicroAttributeInfo.DataType
		{
			get { return this.m_DataType; }
		}

		object IMicroAttributeInfo.DefaultValue
		{
			get { return this.m_DefaultValue; }
		}

		bool IMicroAttributeInfo.IsPrivate
		{
			get { return this.m_Private; }
		}

		bool IMicroAttributeInfo.IsObsolete
		{
			get { return this.m_Obsolete; }
		}

		/// <summary>
		/// Maps a namespace URI and local name to a CLR type, or returns null when unknown, which
		/// Load reports as an error. The XML Schema namespace covers the primitive types, matched
		/// exactly as spelled here (for example "ushort", not "unsignedShort"). The second
		/// namespace covers Guid, char and the core blob, map and text types. A null URI matches
		/// only fully qualified core class names, including the array types.
		/// </summary>
		private static Type ResolveDataType(string uri, string name)
		{
			switch (uri)
			{
				case "http://www.w3.org/2001/XMLSchema":
					{
						switch (name)
						{
							case "boolean":
								return typeof(bool);
							case "unsignedByte":
								return typeof(byte);
							case "signedByte":
								return typeof(sbyte);
							case "ushort":
								return typeof(ushort);
							case "short":
								return typeof(short);
							case "uint":
								return typeof(uint);
							case "int":
								return typeof(int);
							case "ulong":
								return typeof(ulong);
							case "long":
								return typeof(long);
							case "float":
								return typeof(float);
							case "double":
								return typeof(double);
							case "decimal":
								return typeof(decimal);
							case "dateTime":
								return typeof(DateTime);
							case "string":
								return typeof(string);
						}
					}
					break;

				case "http://www.siemens.com/Automation/2004/03/pebase":
					{
						switch (name)
						{
							case "GuidT":
								return typeof(Guid);
							case "CharT":
								return typeof(char);
							case "BlobT":
								return typeof(ObjectFrame.CoreBlob);
							case "XmlT":
								return typeof(ObjectFrame.CoreXmlBlob);
							case "MapT":
								return typeof(ObjectFrame.CoreMap);
							case "CoreTextAttributeT":
								return typeof(ObjectFrame.CoreTextAttribute);
						}
					}
					break;

				// CoreRef
				case null:
					{
						switch (name)
						{
							case "Siemens.Automation.ObjectFrame.CoreBlob":
								return typeof(ObjectFrame.CoreBlob);
							case "Siemens.Automation.ObjectFrame.CoreXmlBlob":
								return typeof(ObjectFrame.CoreXmlBlob);
							case "Siemens.Automation.ObjectFrame.CoreMap":
								return typeof(ObjectFrame.CoreMap);
							case "Siemens.Automation.ObjectFrame.CoreTextAttribute":
								return typeof(ObjectFrame.CoreTextAttribute);
							case "Siemens.Automation.ObjectFrame.CoreArray":
								return typeof(ObjectFrame.CoreArray);
							case "Siemens.Automation.ObjectFrame.CoreArrayBoolean":
								return typeof(ObjectFrame.CoreArrayBoolean);
							case "Siemens.Automation.ObjectFrame.CoreArrayByte":
								return typeof(ObjectFrame.CoreArrayByte);
							case "Siemens.Automation.ObjectFrame.CoreArrayCoreBlob":
								return typeof(ObjectFrame.CoreArrayCoreBlob);
							case "Siemens.Automation.ObjectFrame.CoreArrayCoreXmlBlob":
								return typeof(ObjectFrame.CoreArrayCoreXmlBlob);
							case "Siemens.Automation.ObjectFrame.CoreArrayDateTime":
								return typeof(ObjectFrame.CoreArrayDateTime);
							case "Siemens.Automation.ObjectFrame.CoreArrayDecimal":
								return typeof(ObjectFrame.CoreArrayDecimal);
							case "Siemens.Automation.ObjectFrame.CoreArrayDouble":
								return typeof(ObjectFrame.CoreArrayDouble);
							case "Siemens.Automation.ObjectFrame.CoreArrayFloat":
								return typeof(ObjectFrame.CoreArrayFloat);
							case "Siemens.Automation.ObjectFrame.CoreArrayGuid":
								return typeof(ObjectFrame.CoreArrayGuid);
							case "Siemens.Automation.ObjectFrame.CoreArrayInt16":
								return typeof(ObjectFrame.CoreArrayInt16);
							case "Siemens.Automation.ObjectFrame.CoreArrayInt32":
								return typeof(ObjectFrame.CoreArrayInt32);
							case "Siemens.Automation.ObjectFrame.CoreArrayInt64":
								return typeof(ObjectFrame.CoreArrayInt64);
							case "Siemens.Automation.ObjectFrame.CoreArrayString":
								return typeof(ObjectFrame.CoreArrayString);
						}
					}
					break;
			}

			return null;
		}

		private static NameServiceScope LoadNameServiceScope(MetaInfo.LoadContext context)
		{
			// The scope attribute is required and must be exactly "parent" or "host"; the
			// comparison is case-sensitive.
			var scope = context.Reader.GetRequiredAttribute("scope");
			switch (scope)
			{
				case "parent":
					return NameServiceScope.Parent;
				case "host":
					return NameServiceScope.Host;
				default:
					throw context.Reader.NewException("Invalid NameService scope '" + scope + "'");
			}
		}

		private static char LoadNameServiceSeparator(MetaInfo.LoadContext context)
		{
			// The separator defaults to "_" and must be exactly one character, so "" or "__" is
			// rejected.
			var value = context.Reader.GetAttributeOrDefault("separator", "_");
			if (value.Length != 1)
				throw context.Reader.NewException("separator: Must be a single character");

			return value[0];
		}

		private static int LoadNameServiceLength(MetaInfo.LoadContext context)
		{
			// When length is absent, the result is Int32.MaxValue. When present, it must parse and
			// lie in 10..65535; for example "8", "70000" and "abc" are all rejected.
			var length = Int32.MaxValue;
			var value = context.Reader.GetAttribute("length");
			if (value != null)
			{
				if (!Int32.TryParse(value, out length) || length < 10 || length > 65535)
					throw context.Reader.NewException("length: Must be in the range 10..65535");
			}

			return length;
		}

		private string m_Name;
		private MicroAttributeId m_Id;
		private TypeInfo m_ObjectType;
		private Type m_DataType;
		private object m_DefaultValue;
		private bool m_Private;
		private bool m_Obsolete;
		/// <summary>
		/// The three name service fields keep their defaults unless a NameService element was read.
		/// </summary>
		private NameServiceScope m_NameServiceScope;
		private char m_NameServiceSeparator;
		private int m_NameServiceLength;
		/// <summary>
		/// The core mapping fields are set only by LoadCoreBased, and only when the referenced set,
		/// or the attribute within a non-expando set, is found.
		/// </summary>
		private NS.IAttributeSetInfo m_CoreAttributeSet;
		private int m_CoreAttributeIndex;
		private string m_CoreAttributeName;
	}
}
