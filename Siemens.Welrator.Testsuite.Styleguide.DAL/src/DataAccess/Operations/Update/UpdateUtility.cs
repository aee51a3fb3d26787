using System;
using System.Collections.Generic;

using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations.Update
{
    /// <summary>
    /// Helper class which will provide functionalities related to the update of ruleset objects.
    /// </summary>
    internal class UpdateUtility
    {
        #region Data Members

        /// <summary>
        /// Provides xml ruleset handling functionalities
        /// </summary>
        private readonly XmlRulesetHandling m_RulesetHandling;

        #endregion

        #region Constructor

        /// <summary>
        /// Default ctor
        /// </summary>
        public UpdateUtility()
        {
            // One handler per UpdateUtility instance is shared by all of its methods.
            m_RulesetHandling = new XmlRulesetHandling();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// This method is a helper method which creates a testsuite information which is tuned to be core specific
        /// from a testsuite information which is tuned to be client specific with procesed value
        /// </summary>
        /// <param name="processedData">Processed data which is core specific</param>
        /// <param name="testsuiteInformation">Testsuite information which is client specific</param>
        /// <returns>Processed testsuite information which is tuned to be core specific</returns>
        internal TestsuiteInformation CreateProcessedTestsuiteInformation(Dictionary<string, object> processedData,
                                                                                 TestsuiteInformation
                                                                                     testsuiteInformation)
        {
            // A null input gives null rather than an exception, so callers must check the result.
            if (testsuiteInformation == null)
            {
                return null;
            }

            // Only Data is replaced. CommandId, ParentId, Id and UndoDescription are carried over
            // so the processed information still refers to the same command and object.
            // processedData is assigned by reference, not copied.
            return new TestsuiteInformation
                   {
                       CommandId = testsuiteInformation.CommandId,
                       Data = processedData,
                       ParentId = testsuiteInformation.ParentId,
                       Id = testsuiteInformation.Id,
                       UndoDescription = testsuiteInformation.UndoDescription
                   };
        }

        /// <summary>
        /// This method process the property information to complete update the meta information in the core format.
        /// </summary>
        /// <param name="existingMetaInformation">Existing meta information</param>
        /// <param name="testsuiteInformation">Testsuite information</param>
        /// <returns>Processed meta information</returns>
        internal string ProcessMetaInformation(string existingMetaInformation, TestsuiteInformation testsuiteInformation)
        {
            // Whitespace-only text is rejected too, and it also raises ArgumentNullException
            // rather than ArgumentException.
            if (string.IsNullOrEmpty(existingMetaInformation?.Trim()))
            {
                throw new ArgumentNullException("existingMetaInformation");
            }

            if (testsuiteInformation == null)
            {
                throw new ArgumentNullException("testsuiteInformation");
            }

            var propertyInformation =
                m_RulesetHandling.GetInformationValue(testsuiteInformation, XmlConstants.MetaInfo) as Dictionary<string, string>;

            // Anything other than a Dictionary<string, string> under MetaInfo, including null,
            // raises ArgumentException.
            if (propertyInformation == null)
            {
                throw new ArgumentException("Property information is not in the expected format");
            }

            // The result is the existing XML with the given attributes applied. The input string
            // itself is not changed, since strings are immutable.
            return m_RulesetHandling.UpdatePropertyInformation(existingMetaInformation, propertyInformation);
        }

        /// <summary>
        /// This method is a helper method which will update the meta information attribute in core single threaded way.
        /// </summary>
        /// <param name="processedInformation">TestsuiteInformation representing the update ruleset object information</param>
        /// <param name="rulesetDa">RulesetDA object representing the ruleset object which needs to be updated</param>
        internal void UpdateMetaInfo(TestsuiteInformation processedInformation, IRulesetDA rulesetDa)
        {
            // Null inputs return silently without updating or raising events.
            if (processedInformation == null || rulesetDa == null)
            {
                return;
            }

            // A direct cast: a MetaInfo value that is not a string throws InvalidCastException,
            // while null passes through.
            var metaInformation = (string)m_RulesetHandling.GetInformationValue(processedInformation, XmlConstants.MetaInfo);
            var ruleset = (RulesetDA)rulesetDa;
            // Only the MetaInfo attribute is written. Other ruleset attributes are left as they
            // are.
            ruleset.UpdateAttribute(new Dictionary<string, string>{{XmlConstants.MetaInfo, metaInformation}}, Siemens.Welrator.Testsuite.Common.Entity.EventContext.WorkflowExecution);
        }  

        /// <summary>
        /// This method is a helper method which will update the scope information in core single threaded way.
        /// </summary>
        /// <param name="storageAccess">Storage access layer instance which will contain storage API's</param>
        /// <param name="processedInformation">TestsuiteInformation representing the update ruleset object information</param>
        /// <param name="parentObject">Parent Platform wrapper object</param>
        /// <param name="rulesetDa">RulesetDA object representing the ruleset object which needs to be udpated</param>
        internal void UpdateScope(IStorageAccess storageAccess, TestsuiteInformation processedInformation,
                                 IPlatformWrapper parentObject, IRulesetDA rulesetDa)
        {
            // Any null input skips the update silently.
            if (storageAccess == null || processedInformation == null || parentObject == null || rulesetDa == null)
            {
                return;
            }

            var storageScopeList = storageAccess.GenerateScopeStorageData(processedInformation, parentObject);
            // processedInformation.Id is passed along with the storage data, so the scope DA
            // objects are built for the ruleset being updated.
            var scopeDaList = ConvertUtility.ConvertStorageDataToScopeDa(storageScopeList,
                                                                         processedInformation.Id);
            var ruleset = (RulesetDA)rulesetDa;
            ruleset.UpdateScope(scopeDaList, Siemens.Welrator.Testsuite.Common.Entity.EventContext.WorkflowExecution);
        }

        #endregion        
    }
}
