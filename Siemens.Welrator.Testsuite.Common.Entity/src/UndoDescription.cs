namespace Siemens.Welrator.Testsuite.Common.Entity
{
    /// <summary>
    /// This struct will be used for different purpose in undo and redo of the 
    /// testcase steps. 
    /// </summary>
    public struct UndoDescription
    {
        /// <summary>
        /// Resource Id
        /// </summary>
        public string ResourceId { get; set; }

        /// <summary>
        /// Resource Assembly 
        /// </summary>
        public string ResourceAssembly { get; set; }

        /// <summary>
        /// Type name of the editor to which undo belongs
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// List of supported values
        /// </summary>
        public object[] SupportedValues { get; set; }
    }
}
