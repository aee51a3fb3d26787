using System.Collections.Generic;
using System.Linq;

using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Logic;
using Siemens.Automation.ObjectFrame.Logic.Smart;
using Siemens.Welrator.ES.Interfaces;
using Smart = Siemens.Automation.ObjectFrame.Logic.Smart;
using FC = Siemens.Welrator.FunctionCharts.Logic;
using Logic = Siemens.AutomationInterface.Logic;

namespace Siemens.Automation.AutomationInterface
{
    /// <summary>
    /// This class implements the methods necessary for StructureMemberVariable children of Variables.
    /// The access to the attribute values is delegated to the domain object.
    /// </summary>
    public class VariableMemberAdapter : ForceFunctionSupport
    {
        Siemens.Welrator.FunctionCharts.Logic.DataExchange.IDataExchangeService m_DataExchangeService;
        internal Siemens.Welrator.FunctionCharts.Logic.DataExchange.IDataExchangeService FcDataExchangeService
        {
            get
            {
                // The service is resolved once from the domain object's working context and kept.
                // A null result is retried on the next access.
                if (m_DataExchangeService == null)
                {
                    IWorkingContext workingContext = FC.Common.Tools.GetWorkingContext(DomainObject);
                    m_DataExchangeService = workingContext.DlcResolver.Get<Siemens.Welrator.FunctionCharts.Logic.DataExchange.IDataExchangeService>();
                }
                return m_DataExchangeService;
            }
        }

        /// <summary>
        /// Retrieves the attributes of the variable member and removes those
        /// attributes that must not be exported.
        /// </summary>
        /// <param name="environment">automation environment</param>
        /// <param name="suppressNameAttribute">suppress the query of the name attribute</param>
        /// <param name="dependentOnForeignLanguage">the attributes will be dependent on the languages in the parameter languages</param>
        /// <param name="addIndexToNameAttributeInCaseOfNonScalarAttributes">add the index to the name in the result if the attribute belongs to an array variable</param>
        /// <param name="returnRelationAsID">returns the relation as ObjectDescriptions</param>
        /// <param name="attributes">list of the attributes</param>
        /// <param name="multiLingualAttributes">multilingual attributes</param>
        /// <returns> Returns ResultCode.Ok on success.</returns>
        public override ResultCode GetAttributes(IAutomationEnvironment environment,
                                                    bool suppressNameAttribute,
                                                    bool dependentOnForeignLanguage,
                                                    bool addIndexToNameAttributeInCaseOfNonScalarAttributes,
                                                    bool returnRelationAsID,
                                                    out IList<Logic.Interfaces.ObjectAttribute> attributes,
                                                    out IList<MultilingualObjectAttribute> multiLingualAttributes)
        {

            ResultCode result = base.GetAttributes(environment, suppressNameAttribute, dependentOnForeignLanguage,
                                                addIndexToNameAttributeInCaseOfNonScalarAttributes, returnRelationAsID,
                                                out attributes, out multiLingualAttributes);

            // Filtering runs only on a successful base result. Otherwise the attributes come back
            // as the base left them.
            if (result != Logic.Interfaces.ResultCode.Ok)
                return result;

            // The attribute list of the adapter type drives the removal, not the returned
            // attributes. Returned attributes without an adapter entry always stay.
            foreach (AdapterInformation.AttributeInformation attrInfo in m_AdapterType.Attributes)
            {
                // Name is always kept, whatever its export quality.
                if (attrInfo.ResourceName == "Name")
                    continue;

                if (!MustAttributeBeExported(attrInfo.Id))
                {
                    // Attributes are matched by name. SingleOrDefault throws if two share the
                    // name, and if none matches, Remove is called with null.
                    ObjectAttribute attrToRemove = attributes.SingleOrDefault(attribute => attribute.name == attrInfo.Name);
                    attributes.Remove(attrToRemove);
                }
            }
            return result;
        }

        /// <summary>
        /// Check if an attribute value hast to be stored (searched) in the ProjectData HistoryDB.
        /// This function is called if the DataExchange.AttributeImportMode is SetHistoryOnFailure 
        /// and the the default value is determined from the attribute value in the attribute table.
        /// More details, see ForceFunctionSupport.GetHistoryProjectDataAttribute(...)
        /// </summary>
        /// <param name="domObject">DomainObject to search for a search attribute</param>
        /// <param name="attrId">Id of the attribute</param>
        /// <param name="attrValue">Default value for the attribute</param>
        /// <returns>return true if the attrValue must be looked up in the Import ProjectData history db</returns>
        protected override bool MustAttributeValueBeSet(IDomainObject domObject, int attrId, string attrValue)
        {
            // All attributes from the variable member shall be taken from history.
            // The removal of not needed attributes is done by the import mapper
            // and is independent from the history handling.
            return true;
        }

        bool MustAttributeBeExported(int attrId)
        {
            // Without the function chart service nothing is filtered.
            if (FcDataExchangeService == null)
                return true;

            Siemens.Welrator.FunctionCharts.Logic.DataExchange.AttributeExportInfo exportInfo = FcDataExchangeService.GetAttributeExportInfo(DomainObject, attrId);

            // Only attributes whose project data lies before the minimum or after the maximum
            // supported version are dropped. Every other quality is exported.
            return exportInfo.Quality != FC.DataExchange.AttributeExportQuality.ProjectDataBeforeMinVersion &&
                   exportInfo.Quality != FC.DataExchange.AttributeExportQuality.ProjectDataAfterMaxVersion;

        }

    }
}
