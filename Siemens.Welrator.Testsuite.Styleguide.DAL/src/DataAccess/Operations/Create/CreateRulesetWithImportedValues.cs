using System.Collections.Generic;
using System.Xml.Linq;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Utility;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations.Create
{
    /// <summary>
    /// This is the create ruleset with imported value. The scenario which uses this operations is:
    /// In the client -> user imports a ruleset
    /// </summary>
    internal class CreateRulesetWithImportedValues : CreateRuleset
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parentObject">IPlatformWrapper object representing the parent</param>
        /// <param name="cacheName">Name of the local cache</param>
        public CreateRulesetWithImportedValues(IPlatformWrapper parentObject, string cacheName)
            : base(parentObject, cacheName)
        {
        }

        #endregion 

        #region Protected Methods

        /// <summary>
        /// Validates, process and exposes the testsuite information in core specific way.
        /// </summary>
        /// <param name="informationList">List of testsuite information</param>
        /// <returns>List of processed testsuite information</returns>
        protected override List<TestsuiteInformation> ProcessTestsuiteInformation(
                                                    IReadOnlyCollection<TestsuiteInformation> informationList)
        {
            // The whole list is validated before any item is processed.
            ValidateInputParameters(informationList);

            var processedInformationList = new List<TestsuiteInformation>();
            var rulesetHandler = new XmlRulesetHandling();
            foreach (var information in informationList)
            {
                // The imported Name is used as given. Unlike the default-values path, no unique
                // name is derived here.
                var id = rulesetHandler.GetInformationValue(information, XmlConstants.Name);
                // Data starts empty rather than from the input. Only Name, MetaInfo, Rules and
                // CreateCoreFolder are taken over from the import.
                var data = new Dictionary<string, object>();
                data.AddRange(GenerateDefaultParams(id.ToString()));

                // If Meta Info level is present, then set the information.
                var propertyInformation =
                    rulesetHandler.GetInformationValue(information, XmlConstants.MetaInfo) as
                    Dictionary<string, string>;
                if (propertyInformation != null)
                {
                    // Imported meta values are merged onto the default meta information, which
                    // already carries the current schema version.
                    data[XmlConstants.MetaInfo] = rulesetHandler.UpdatePropertyInformation(data[XmlConstants.MetaInfo]
                                                                                       .ToString(),
                                                                                   propertyInformation);
                }

                var rulesInformation = rulesetHandler.GetInformationValue(information, XmlConstants.Rules)
                                       as List<Dictionary<string, string>>;

                // Without imported rules, Rules keeps its string.Empty default from
                // GenerateDefaultParams.
                if (rulesInformation != null)
                {
                    //On Create all the rules has to be created new as previos rules will be empty
                    //Hence existing rules list is empty
                    var xRulesetElement = new XElement(XmlConstants.Ruleset);
                    // A new ruleset has no rules, so no existing names need to be avoided.
                    var rulesElements = rulesetHandler.UpdateRulesElement(rulesInformation, new List<string>());

                    foreach (var rule in rulesElements)
                    {
                        xRulesetElement.Add(rule);
                    }
                    // This overwrites the string.Empty placeholder with the built element.
                    data[XmlConstants.Rules] = xRulesetElement;
                }
                // GenerateDefaultParams never adds CreateCoreFolder, so Add cannot hit a duplicate
                // key here.
                if (information.Data.ContainsKey(XmlConstants.CreateCoreFolder))
                {
                    data.Add(XmlConstants.CreateCoreFolder, information.Data[XmlConstants.CreateCoreFolder]);
                }

                var processedInformation = new TestsuiteInformation
                {
                    Data = data,
                    CommandId = information.CommandId,
                    Id = information.Id,
                    ParentId = information.ParentId,
                    UndoDescription = information.UndoDescription
                };
                processedInformationList.Add(processedInformation);
            }

            return processedInformationList;
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Validates the input parameters to be processed
        /// </summary>
        /// <param name="informationList">List of testsuite information</param>
        private void ValidateInputParameters(IReadOnlyCollection<TestsuiteInformation> informationList)
        {
            var errorMessage = ValidationUtility.ValidateInformationList(informationList, false, false);

            if (!string.IsNullOrEmpty(errorMessage))
            {
                // Parameter information are not in right format
                throw new System.ArgumentException(errorMessage);
            }
        }

        #endregion
    }
}
