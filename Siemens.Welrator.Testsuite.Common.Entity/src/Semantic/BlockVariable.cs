using Siemens.Welrator.Testsuite.Common.Resources.DataType;

namespace Siemens.Welrator.Testsuite.Common.Entity.Semantic
{
    /// <summary>
    /// This class is used to represent the variable details.
    /// </summary>
    public class BlockVariable
    {
        #region Properties

        /// <summary>
        /// Gets the data type.
        /// </summary>
        public DataType DataType { get; }

        /// <summary>
        /// Gets the name of the variable in original format.
        /// </summary>
        public string NameInRuntime { get; }

        /// <summary>
        /// Gets the error code if any problem occured while
        /// fetching the variable details.
        /// </summary>
        public DataErrorCodes DataErrorCode { get; }

        /// <summary>
        /// Gets or sets the Node ID
        /// </summary>
        public string NodeId { get; set; }

        /// <summary>
        /// Gets a value indicating whether the variable is assignable.
        /// </summary>
        public bool IsVariableAssignable { get; }

        /// <summary>
        /// Gets the name of the variable as written in the editor.
        /// </summary>
        public string NameInEditor { get; }

        #endregion

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="_errorCode">Error Code</param>
        public BlockVariable(DataErrorCodes _errorCode)
        {
            // Error-only form: no names, Unknown type, not assignable. NodeId stays null.
            DataType = DataType.Unknown;
            DataErrorCode = _errorCode;
            IsVariableAssignable = false;
            NameInRuntime = string.Empty;
            NameInEditor = string.Empty;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="_nameInEditor">Operand</param>
        public BlockVariable(string _nameInEditor)
        {
            // Name-only form with no error. NameInRuntime is empty and NodeId null until set.
            DataType = DataType.Unknown;
            DataErrorCode = DataErrorCodes.None;
            IsVariableAssignable = false;
            NameInRuntime = string.Empty;
            NameInEditor = _nameInEditor;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="_name">Symbol Name</param>
        /// <param name="_dataType">Data type of the Symbol</param>
        /// <param name="_isAssignable">Variable Assiganable</param>
        /// <param name="_nodeId">Node ID</param>
        /// <param name="_errorCode">Error code</param>
        /// <param name="_nameInEditor">Operand</param>
        public BlockVariable(string _name, DataType _dataType, bool _isAssignable,string _nodeId, DataErrorCodes _errorCode, 
                             string _nameInEditor)
        {
            // Every value comes from the caller unchecked, so an error code may sit beside a valid
            // name and type.
            NameInRuntime = _name;
            DataType = _dataType;
            IsVariableAssignable = _isAssignable;
            // NodeId is the only property that can change after construction.
            NodeId = _nodeId;
            DataErrorCode = _errorCode;
            NameInEditor = _nameInEditor;
        }
    }
}
