using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using Siemens.Welrator.Testsuite.Common.Semantics.Model;

namespace Siemens.Welrator.Testsuite.Common.Semantics
{
    /// <summary>
    /// Semantic Data class.
    /// </summary>
    public class SemanticData : ISemanticData
    {
        #region Public Constructor

        /// <summary>
        /// Initializes an instance of <see cref="SemanticData"/> type.
        /// </summary>
        public SemanticData()
        {
            // Every collection starts empty. One instance is shared by all validators of a run, so
            // entries build up in visiting order.
            AliasNames = new List<string>();
            // Keys are alias names exactly as written, including any quotes; duplicate detection
            // normalizes them only when comparing.
            AliasNameCollection = new Dictionary<string, AliasStatementProperties>();
            StepNameList = new List<string>();
            VariableCollection = new List<VariableDetails>();
        }

        #endregion Public Constructor

        #region Public Properties

        /// <summary>
        /// Gets or Sets the Alias name collection.
        /// </summary>
        public Dictionary<string, AliasStatementProperties> AliasNameCollection { get; set; }

        /// <summary>
        /// Gets or Sets the collection of the step names that already exist.
        /// </summary>
        public List<string> StepNameList { get; set; }

        /// <summary>
        /// Gets or Sets the variable collection.
        /// </summary>
        public List<VariableDetails> VariableCollection { get; set; }

        /// <summary>
        /// Gets or sets the alias names.
        /// </summary>
        public List<String>  AliasNames { get; set; }

        #endregion Public Properties
    }
}
