namespace Siemens.Welrator.Testsuite.Common.NodeCreator 
{
	using System;
	using System.Text;

	using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
	using Siemens.Welrator.Testsuite.Common.Resources.DataType;

	/// <summary>
	/// Helper class for storing valuable information about optimized and not optimized variables.
	/// </summary>
	public class VariableDetails
	{
		/// <summary>
		/// Gets or sets the name of the variable.
		/// </summary>
		/// <value>
		/// The name of the variable.
		/// </value>
		public string VariableName { get; set; }

		/// <summary>
		/// Gets or sets the type of the variable.
		/// </summary>
		/// <value>
		/// The type of the variable.
		/// </value>
		public DataType VariableType { get; set; }

		/// <summary>
		/// Gets or sets the deep text for the variable. Maintains user editor variable name or path.
		/// </summary>
		/// <value>
		/// The deep text.
		/// </value>
		public string DeepText { get; set; }

		/// <summary>
		/// Gets or sets the name of the Data block in which the given variable is defined.
		/// </summary>
		/// <value>
		/// The name of the Data block.
		/// </value>
		public string DbName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="VariableDetails"/> accessed readonly or both read and write.
		/// True signifies the variable can be accessed only in read. False signifies the variable can be accessed in both read and write.
		/// </summary>
		public bool IsReadOnly { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="VariableDetails"/> class and stores properties based on the passed variable name, data type and expression identifier node.
		/// </summary>
		/// <param name="variableName">Name of the variable.</param>
		/// <param name="dataType">Type of the data.</param>
		/// <param name="expressionIdentifierNode">The expression identifier node.</param>
		/// <param name="isReadonly">if set to <c>true</c> [is readonly].</param>
		/// <exception cref="System.ArgumentNullException">Throws if the expressionIdentifierNode is null</exception>
		/// <exception cref="ArgumentException"><paramref name="expressionIdentifierNode"/> does not have a valid value.</exception>
		public VariableDetails(string variableName, DataType dataType, BaseNode expressionIdentifierNode, bool isReadonly)
		{
			if (expressionIdentifierNode == null)
			{
				throw new ArgumentNullException("expressionIdentifierNode");
			}

			// Only nodes reporting ClassType ExpressionIdentifier are accepted, whatever their
			// runtime class.
			if (expressionIdentifierNode.ClassType != NodeType.ExpressionIdentifier)
			{
				throw new ArgumentException("ExpressionIdentifier is expected");
			}

			this.VariableName = variableName;
			this.VariableType = dataType;
			// DeepText must be set before GetDbName runs, because GetDbName reads this.DeepText.
			this.DeepText = this.ProcessPlcMemberDeepText(variableName, expressionIdentifierNode.DeepText);
			this.DbName = this.GetDbName(expressionIdentifierNode);
			this.IsReadOnly = isReadonly;
		}

		/// <summary>
		/// Rebuilds the editor text segment by segment, split at '"', taking characters from the
		/// PLC name. This keeps the editor's quotes but applies the PLC name's casing. E.g. PLC
		/// "Db1.Var" with editor "\"db1\".var" gives "\"Db1\".Var".
		/// </summary>
		private string ProcessPlcMemberDeepText(string variableNameInPlc, string variableNameInEditor)
		{
			string[] leafNode = variableNameInEditor.Split('"');
			StringBuilder deepText = new StringBuilder();

			bool appendSeparator = variableNameInEditor.EndsWith("\"");
			foreach (string sourceText in leafNode)
			{
				string sourceSubString = sourceText;
				// Empty segments come from quotes at either end or from adjacent quotes, and
				// contribute only a quote.
				if (string.IsNullOrEmpty(sourceSubString))
				{
					deepText.Append('"');
					continue;
				}

				for (int i = 0; i < sourceSubString.Length; i++)
				{
					if (string.Equals(variableNameInPlc[i].ToString(), sourceSubString[i].ToString(), StringComparison.InvariantCultureIgnoreCase))
					{
						deepText.Append(variableNameInPlc[i]);
					}
					else if (char.IsNumber(variableNameInPlc[i]) && char.IsNumber(sourceSubString[i])) 
					{
						deepText.Append(variableNameInPlc[i]);
					}
					else
					{
						int j = i;
						while (i < sourceSubString.Length && variableNameInPlc[j] != sourceSubString[i])
						{
							i++;
						}

						sourceSubString = sourceSubString.Substring(i);
						variableNameInPlc = variableNameInPlc.Substring(j);
						i = -1;
					}
				}

				// Consumes the matched part of the PLC name, so the next segment is compared from
				// the right offset.
				variableNameInPlc = variableNameInPlc.Substring(sourceSubString.Length);
				deepText.Append('"');
			}

			// A quote is appended after every segment, so this drops the one after the final
			// segment. E.g. "\"Db1\".Var\"" becomes "\"Db1\".Var".
			if (!appendSeparator || leafNode[leafNode.Length - 1] == string.Empty)
			{
				deepText.Length--;
			}

			return deepText.ToString();
		}

		/// <summary>
		/// When the first child's text differs from the whole deep text, the same-length prefix of
		/// DeepText without quotes is the DB name, e.g. "\"Db1\"" of "\"Db1\".Var" gives "Db1".
		/// Otherwise the result is empty.
		/// </summary>
		private string GetDbName(BaseNode expressionIdentifierNode)
		{
			string dbName = expressionIdentifierNode.FirstChild.Text;
			if (dbName != expressionIdentifierNode.DeepText)
			{
				return this.DeepText.Substring(0, dbName.Length).Replace("\"", string.Empty);
			}

			return string.Empty;
		}
	}
}
