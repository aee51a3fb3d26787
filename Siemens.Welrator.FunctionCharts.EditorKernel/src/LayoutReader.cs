/*
 * Reads a layout XML document from a text reader and picks a parser by the namespace of its root
 * element. When a matching schema file exists, it validates the document against it, then lets the
 * parser fill the element data. GetParser registers ValidationEventHandler, which collects schema
 * messages into a list. ParseLayout resets that list at the start of each call and logs it
 * afterward, followed by the chosen parser's own errors. Every message is logged at warning level,
 * and schema problems affect only logging, not the returned result.
 */
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Collections.Generic;

using Siemens.Welrator.FunctionCharts.EditorKernel;
using static Siemens.Welrator.FunctionCharts.EditorKernel.LayoutIO;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	internal class LayoutReader
	{
		/// <summary>
		/// One collected schema message, kept with its severity so the log can show whether it was
		/// a warning or an error.
		/// </summary>
		private struct ValidationError
		{
			public XmlSeverityType Severity;
			public string Message;
		}

		/// <summary>
		/// Stays null until a schema message arrives; ParseLayout treats non-null as the signal
		/// that validation reported something.
		/// </summary>
		private List<ValidationError> m_ValidationErrors;

		WiringEditor m_Editor;

		public LayoutReader(WiringEditor m_Editor)
		{
			this.m_Editor = m_Editor;
		}

		public bool ParseLayout(string type, TextReader xmlStream, IList<string> options, out WEElementFactory.WEElementData data)
		{
			XmlDocument xmlDoc;
			bool result;
			LayoutParser parser = null;

			// Cleared on each call so messages from an earlier document are not logged again; data
			// is set to null so the out parameter is assigned even when loading throws.
			m_ValidationErrors = null;
			data = null;

			try
			{
				// DTDs are refused and no resolver is set, so a document with a DOCTYPE raises
				// XmlException, caught below, and external references are not fetched.
				XmlReaderSettings validatingReaderSettings = new XmlReaderSettings() { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };

				XmlReader xmlReader = XmlReader.Create(xmlStream, validatingReaderSettings);
				xmlDoc = new XmlDocument();
				xmlDoc.Load(xmlReader);

				// Validation runs inside GetParser before parsing, so every schema message is
				// already collected by the time ParseType returns.
				parser = GetParser(xmlDoc, options, m_Editor.App.GetLayoutSchemaPath());
				result = parser.ParseType(type, xmlDoc, ref data);
			}
			catch (XmlException)
			{
				// Only XML exceptions become a false result; other exception types pass to the
				// caller. If loading failed, parser is still null and no parser errors are logged
				// below.
				result = false;
			}

			// The log holds a header naming the type, then each message indented as severity and
			// text, then a closing line stating whether parsing still succeeded.
			if (m_ValidationErrors != null)
			{
				string message;
				var parserErrorInfo = new ParserErrorInfo(EditorErrorIds.Ids.SchemaValidationError, new string[]{ type });
				m_Editor.App.LogMessage(parserErrorInfo.Text, EditorErrorIds.ErrorLevel.Warning, EditorErrorIds.Editor.Cfc);

				foreach (ValidationError validationError in m_ValidationErrors)
				{
					message = "    " + validationError.Severity.ToString() + " - " + validationError.Message;
					m_Editor.App.LogMessage(message, EditorErrorIds.ErrorLevel.Warning, EditorErrorIds.Editor.Cfc);
				}

				if (result)
				{
					message = "    Inspite of these errors and/or warnings the parser could parse the file";
				}
				else
				{
					message = "    The parser could not parse the file";
				}

				m_Editor.App.LogMessage(message, EditorErrorIds.ErrorLevel.Warning, EditorErrorIds.Editor.Cfc);
			}

			// Parser errors are logged whether or not validation reported anything, and even when
			// ParseType returned true.
			if (parser != null)
			{
				foreach (ParserErrorInfo errorInfo in parser.Errors)
				{
					m_Editor.App.LogMessage(errorInfo.Text, EditorErrorIds.ErrorLevel.Warning, EditorErrorIds.Editor.Cfc);
				}
			}
			return result;
		}

		private LayoutParser GetParser(XmlDocument doc, IList<string> options, string schemaPath)
		{
			string schemaName;
			LayoutParser curParser = null;
			// The root namespace chooses both the parser class and the schema file; block layouts,
			// the three derived kinds and plain layouts each have two namespace generations, each
			// mapped to its own schema.
			switch (doc.DocumentElement.NamespaceURI)
			{
				case "http://www.siemens.com/Welrator/FunctionCharts/2009/Editor/BlockLayout":
					curParser = new BlockLayoutParser(this, options);
					schemaName = schemaPath + "Siemens-Welrator-FunctionCharts-BlockLayout-v1.0.xsd";
					break;
				case "http://www.siemens.com/Welrator/FunctionCharts/2017/Editor/BlockLayout":
					curParser = new BlockLayoutParser(this, options);
					schemaName = schemaPath + "Siemens-Welrator-FunctionCharts-BlockLayout-v2.0.xsd";
					break;
				case "http://www.siemens.com/Welrator/FunctionCharts/2009/Editor/DerivedBlockLayout":
					schemaName = schemaPath + "Siemens-Welrator-FunctionCharts-DerivedBlockLayout-v1.0.xsd";
					curParser = new DerivedLayoutParser(this, options);
					break;
				case "http://www.siemens.com/Welrator/FunctionCharts/2009/Editor/DerivedParameterLayout":
					schemaName = schemaPath + "Siemens-Welrator-FunctionCharts-DerivedParameterLayout-v1.0.xsd";
					curParser = new DerivedLayoutParser(this, options);
					break;
				case "http://www.siemens.com/Welrator/FunctionCharts/2009/Editor/DerivedLayout":
					schemaName = schemaPath + "Siemens-Welrator-FunctionCharts-DerivedLayout-v1.0.xsd";
					curParser = new DerivedLayoutParser(this, options);
					break;
				case "http://www.siemens.com/Welrator/FunctionCharts/2017/Editor/DerivedBlockLayout":
					schemaName = schemaPath + "Siemens-Welrator-FunctionCharts-DerivedBlockLayout-v2.0.xsd";
					curParser = new DerivedLayoutParser(this, options);
					break;
				case "http://www.siemens.com/Welrator/FunctionCharts/2017/Editor/DerivedParameterLayout":
					schemaName = schemaPath + "Siemens-Welrator-FunctionCharts-DerivedParameterLayout-v2.0.xsd";
					curParser = new DerivedLayoutParser(this, options);
					break;
				case "http://www.siemens.com/Welrator/FunctionCharts/2017/Editor/DerivedLayout":
					schemaName = schemaPath + "Siemens-Welrator-FunctionCharts-DerivedLayout-v2.0.xsd";
					curParser = new DerivedLayoutParser(this, options);
					break;
				case "http://www.siemens.com/Welrator/FunctionCharts/2017/Editor/Layout":
					schemaName = schemaPath + "Siemens-Welrator-FunctionCharts-Layout-v2.0.xsd";
					curParser = new LayoutParser(this, options);
					break;
				case "http://www.siemens.com/Welrator/FunctionCharts/2009/Editor/Layout":
					schemaName = schemaPath + "Siemens-Welrator-FunctionCharts-Layout-v1.0.xsd";
					curParser = new LayoutParser(this, options);
					break;
				// An unknown namespace still gets the general parser but no schema, so such
				// documents are never validated.
				default:
					schemaName = null;
					curParser = new LayoutParser(this, options);
					break;
			}


			// schemaPath is joined by plain concatenation, so it must already end with a directory
			// separator; if the schema file is absent, validation is skipped without any message.
			if (schemaName != null && System.IO.File.Exists(schemaName))
			{
				doc.Schemas = new XmlSchemaSet();
				doc.Schemas.Add(doc.DocumentElement.NamespaceURI, schemaName);
				// Because a handler is given, schema problems go to ValidationEventHandler instead
				// of being thrown, so parsing continues afterward.
				doc.Validate(new ValidationEventHandler(ValidationEventHandler));
			}

			return curParser;
		}

		private void ValidationEventHandler(object sender, ValidationEventArgs e)
		{
			// Created lazily so the list exists only once at least one message has arrived.
			if (m_ValidationErrors == null)
			{
				m_ValidationErrors = new List<ValidationError>();
			}

			ValidationError valError = new ValidationError();
			valError.Message = e.Message;
			valError.Severity = e.Severity;
			m_ValidationErrors.Add(valError);
		}

		/// <summary>
		/// Check if at least one of the layout Schemas exists in the specified folder
		/// </summary>
		/// <param name="path">contains the path where schema files are expected</param>
		/// <returns>if schema are missing false is returned</returns>
		internal static bool LayoutSchemaExists(string path)
		{
			// The || operators short-circuit, so this returns true at the first of these eight
			// names found in the folder; path is prefixed by plain concatenation, as in GetParser.
			if (File.Exists(path + "Siemens-Welrator-FunctionCharts-Layout-v1.0.xsd") ||
				File.Exists(path + "Siemens-Welrator-FunctionCharts-Layout-v2.0.xsd") ||
				File.Exists(path + "Siemens-Welrator-FunctionCharts-BlockLayout-v1.0.xsd") ||
				File.Exists(path + "Siemens-Welrator-FunctionCharts-BlockLayout-v2.0.xsd") ||
				File.Exists(path + "Siemens-Welrator-FunctionCharts-DerivedLayout-v1.0.xsd") ||
				File.Exists(path + "Siemens-Welrator-FunctionCharts-DerivedLayout-v2.0.xsd") ||
				File.Exists(path + "Siemens-Welrator-FunctionCharts-DerivedBlockLayout-v1.0.xsd") ||
				File.Exists(path + "Siemens-Welrator-FunctionCharts-DerivedBlockLayout-v2.0.xsd"))
			{
				return true;
			}

			return false;
		}
	}
}
