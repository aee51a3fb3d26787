using Siemens.Welrator.Testsuite.Common.Resources.DataType;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Model
{
    /// <summary>
    /// Class is to hold Alias name and Alias dataType.
    /// </summary>
    public class AliasStatementProperties
    {
        ///<sumarry>
        ///DataType
        ///</sumarry>
        public DataType DataType { get; set; }

        ///<sumarry>
        ///VariableNameInEditor
        ///</sumarry>
        public string VariableNameInEditor { get; set; }

        ///<sumarry>
        ///IsVariableReadOnly
        ///</sumarry>
        public bool IsVariableReadOnly { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AliasStatementProperties" /> class.
        /// </summary>
        /// <param name="dataType">Datatype which user gave</param>
        /// <param name="variableNameInEditor">Variable name which user gave in  Editor</param>
        /// <param name="isVariableReadOnly">Whether variable is a constant</param>
        public AliasStatementProperties(DataType dataType, string variableNameInEditor, bool isVariableReadOnly)
        {
            // Arguments are stored as given without checks, and the public setters allow later
            // changes.
            this.DataType = dataType;
            this.VariableNameInEditor = variableNameInEditor;
            // True marks the variable as a constant rather than an assignable variable.
            this.IsVariableReadOnly = isVariableReadOnly;
        }
    }
}
