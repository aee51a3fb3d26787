using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.Entity
{
    /// <summary>
    /// Represents the test suite information.
    /// </summary>
    public class TestsuiteInformation
    {
        /// <summary>
        /// Instance Id.
        /// </summary>
        public string InstanceId { get; private set; }

        /// <summary>
        /// Parent Id.
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// Id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Data.
        /// </summary>
        public Dictionary<string , object> Data { get; set; }

        /// <summary>
        /// Description of the Undo Action
        /// </summary>
        public UndoDescription UndoDescription { get; set; }

        /// <summary>
        /// Command Id
        /// </summary>
        public string CommandId { get; set; }

        /// <summary>
        /// constructor
        /// </summary>
        public TestsuiteInformation()
        {
            // Every member starts non-null: strings empty and Data an empty dictionary. InstanceId
            // has a private setter, so outside this class it stays empty.
            InstanceId = string.Empty;
            ParentId = string.Empty;
            Id = string.Empty;
            Data = new Dictionary<string, object>();
            // UndoDescription is a struct, so this gives null strings and a null SupportedValues
            // array.
            UndoDescription = new UndoDescription();
            CommandId = string.Empty;
        }
    }
}
