using System;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.Common.Semantics.Model;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Utility
{
    /// <summary>
    /// The purpose of this class is to return the DataType expected by the Atf parameters
    /// by obtaining the DataType of the variable being passed to the Atf parameters 
    /// </summary>
    internal class Atf_DataAdapter
    {
        #region Fields

        /// <summary>
        /// Stores SemanticData
        /// </summary>
        private readonly SemanticData m_SemanticData;

        /// <summary>
        /// MemberDataProvider instance
        /// </summary>
        private readonly MemberDataProvider m_DataProvider;

        /// <summary>
        /// The scope of the SPL file
        /// </summary>
        private readonly IBrowsable m_SelectedScope;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Atf_DataAdapter"/> class
        /// </summary>
        /// <param name="semanticData">The data structure containing the alias variables' Dtype and value info</param>
        /// <param name="dataProvider">object to getmemadata</param>
        /// <param name="selectedScope">Refers to the scope of the selected block where large single compile is invoked</param>
        internal Atf_DataAdapter(SemanticData semanticData, MemberDataProvider dataProvider, IBrowsable selectedScope)
        {
            this.m_SemanticData = semanticData;
            this.m_DataProvider = dataProvider;
            this.m_SelectedScope = selectedScope;
        }

        #endregion Constructors

        #region Internal Methods

        /// <summary>
        /// The purpose of this function is to return the Dtype and error code for the given
        /// variable
        /// </summary>
        /// <param name="variableName">variable name</param>
        /// <param name="targetDataProvider">target data provider</param>
        /// <returns>Returns the Dtype and Errorcode of the given variableName</returns>
        internal Tuple<DataType, ErrorCodes, bool> GetMemberDetails(string variableName, ITargetDataProvider targetDataProvider)
        {
            // Null, empty and whitespace-only names all throw ArgumentNullException.
            if (string.IsNullOrWhiteSpace(variableName))
            {
                throw new ArgumentNullException(nameof(variableName));
            }
            var errorCodes = ErrorCodes.NoError;

            // Aliases are resolved before the scope lookup, matching names without regard to case.
            var aliasStatementProperties = GetAliasPropertiesFromAliasCollection(variableName);

            if (aliasStatementProperties != null)
            {
                // For an alias, the error code is always NoError and the read-only flag comes from
                // the alias properties. The data provider is not consulted.
                return Tuple.Create(aliasStatementProperties.DataType, errorCodes, aliasStatementProperties.IsVariableReadOnly);
            }
            // C# evaluates arguments left to right, so errorCodes and IsMemberReadOnly are read
            // after GetDataType has run. If they were read first, errorCodes would still be
            // NoError.
            return Tuple.Create(
                this.m_DataProvider.GetDataType(variableName, this.m_SelectedScope, targetDataProvider, out errorCodes), 
                errorCodes, 
                this.m_DataProvider.IsMemberReadOnly);
        }

        /// <summary>
        /// Resolves an alias to its editor variable name, then asks the data provider for string
        /// and wide-string details of that variable.
        /// </summary>
        internal Int32 GetStringAndWStringDetails(string variableName, ITargetDataProvider targetDataProvider)
        {
            if (string.IsNullOrWhiteSpace(variableName))
            {
                throw new ArgumentNullException(nameof(variableName));
            }

            // ContainsKey uses the collection's own key comparison, not the lowercase matching
            // used in GetAliasPropertiesFromAliasCollection.
            if (this.IsAliasVariable(variableName))
            {
                // The indexer uses the same key that ContainsKey just found, so this lookup
                // succeeds.
                variableName = this.m_SemanticData.AliasNameCollection[variableName].VariableNameInEditor;
            }

            return this.m_DataProvider.GetStringAndWStringDetails(variableName, this.m_SelectedScope, targetDataProvider);
        }

        /// <summary>
        /// gets aliasstatementproperties from the alias collection
        /// </summary>
        /// <param name="variableName">variable name</param>
        /// <returns>returns aliasstatementproperties</returns>
        internal AliasStatementProperties GetAliasPropertiesFromAliasCollection(string variableName)
        {
            // Matching ignores case. Null means no alias matched, and callers then fall back to
            // the data provider.
            if (this.m_SemanticData.AliasNameCollection.Any(s => s.Key.ToLower().Equals(variableName.ToLower())))
            {
                return this.m_SemanticData.AliasNameCollection.FirstOrDefault(s => s.Key.ToLower().Equals(variableName.ToLower())).Value;
            }
            return null;
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Evaluates whether the variable is an alias variable
        /// </summary>
        /// <param name="variableName">variable name</param>
        /// <returns>True, if the variable is alias variable else false</returns>
        private bool IsAliasVariable(string variableName)
        {
            return this.m_SemanticData.AliasNameCollection.ContainsKey(variableName);
        }
        
        #endregion Private Methods
    }
}
