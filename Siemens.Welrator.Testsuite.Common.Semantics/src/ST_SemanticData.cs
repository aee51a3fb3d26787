using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics
{
    /// <summary>
    /// Holds the names, aliases and variables gathered while checking one script, keyed to
    /// BlockVariable entries.
    /// </summary>
    public class ST_SemanticData : ISemanticData
    {
        /// <summary>
        /// Initializes an instance of <see cref="ST_SemanticData"/> type.
        /// </summary>
        public ST_SemanticData()
        {
            // All four collections start empty rather than null, so callers can add to them or
            // search them straight away without a null check.
            AliasNames = new List<string>();
            AliasNameCollection = new Dictionary<string,BlockVariable>();
            StepNameList = new List<string>();
            VariableCollection = new List<BlockVariable>();
        }

        #region ISemanticData Members

        /// <summary>
        /// Gets or Sets the collection of the step names that already exist.
        /// </summary>
        public List<string> StepNameList
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the variable collection.
        /// </summary>
        public List<BlockVariable> VariableCollection
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the alias names.
        /// </summary>
        public List<string> AliasNames
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the alias name collection.
        /// </summary>
        public Dictionary<string, BlockVariable> AliasNameCollection
        {
            get;
            set;
        }
        #endregion ISemanticData Members
    }
}
