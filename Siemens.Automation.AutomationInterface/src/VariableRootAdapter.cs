using System;
using System.Collections.Generic;

using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Logic;
using Siemens.Automation.ObjectFrame.Logic.Smart;
using FC = Siemens.Welrator.FunctionCharts.Logic;
using Logic = Siemens.AutomationInterface.Logic;

namespace Siemens.Automation.AutomationInterface
{
    /// <summary>
    /// This class implements the methods necessary for variable roots with simple variables.
    /// This may be contained in an group or on the first hierarchy level in the module.
    /// The access to the attribute values is delegated to the domain object.
    /// </summary>
    public class VariableRootAdapter : CfcPartitionMapper
    {
        private const string ExternalVariable = "ExternalVariableConnection";
        private const string SymbolicReference = "SymbolicReferenceConnection";

        /// <summary>
        /// Retrieves the attributes of the variable root and adds the instance count
        /// as cardinality attribute.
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

            // Cardinality is added only to a successful base result.
            if (result != ResultCode.Ok)
                return result;

            FC.Interfaces.IVariable variable = DomainObject as FC.Interfaces.IVariable;
            int instanceCount = variable.GetInstanceCount(null);
            // A count of 0 or less adds no attribute. Example: 3 instances give Cardinality = "3".
            if (instanceCount > 0)
            {
                ObjectAttribute cardinality = new ObjectAttribute();
                cardinality.name = "Cardinality";
                cardinality.value = instanceCount.ToString();
                attributes.Add(cardinality);
            }

            return result;
        }


        /// <summary>
        /// Updates the attributes of the object.
        /// </summary>
        /// <param name="environment">automation environment</param>
        /// <param name="masterObject">master object interogated</param>
        /// <param name="attributeValues">attribute values which should be set</param>
        /// <param name="multiLingualAttributes">multilingual attributes, only for the return value</param>
        /// <param name="domainAttributes">adapter specific domain attributes</param>
        /// <param name="targetAttributes">target specific attributes</param>
        /// <returns>Returns ResultCode</returns>
        public override ResultCode UpdateAttributes(IAutomationEnvironment environment,
                                                        AutomationObjectSmartPointer masterObject,
                                                        IList<AutomationObjectAttribute> attributeValues,
                                                        IList<MultilingualObjectAttribute> multiLingualAttributes,
                                                        ref IDictionary<int, object> domainAttributes,
                                                        ref IDictionary<string, object> targetAttributes)
        {
            // Attributes other than Cardinality are skipped here, and all values then go to the
            // base.
            foreach (AutomationObjectAttribute attribute in attributeValues)
            {
                if (attribute.Name != "Cardinality")
                {
                    continue;
                }
                FC.Interfaces.IVariable variable = DomainObject as FC.Interfaces.IVariable;
                int instanceCount = variable.GetInstanceCount(null);
                // Convert.ToInt32 throws for a value that is not a whole number.
                int cardinality = Convert.ToInt32(attribute.Value);
                // An unchanged count runs no command and passes on to the base update.
                if (cardinality == instanceCount)
                {
                    break;
                }
                Automation.CommonServices.ICommand command;
                // The instance count is changed through the SetInstanceCount command of the
                // command processor. The domain object is its only command object, and the new
                // count is passed as argument InstanceCount.
                Automation.CommonServices.ICommandProcessor processor = FC.Common.Tools.
                    GetWorkingContext(DomainObject).DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as
                Automation.CommonServices.ICommandProcessor;
                command = processor.CreateCommand("AutomationInterface.SetInstanceCount");
                command.CommandObjects = new List<object>();
                command.CommandObjects.Add(DomainObject);
                command.Arguments = new NameObjectCollection();
                command.Arguments.Add("InstanceCount", cardinality);
                command = processor.Execute(command);
                // A done or cancelled command is not an error, and the rest of the update proceeds
                // in the base.
                if (command.CommandResult.ReturnCode == Automation.CommonServices.CommandReturnCodes.Success ||
                    command.CommandResult.ReturnCode == Automation.CommonServices.CommandReturnCodes.UserCanceled)
                {
                    break;
                }
                return ResultCode.GeneralError;
            }
            // The base receives the full attributeValues, Cardinality included.
            return base.UpdateAttributes(environment, masterObject, attributeValues, multiLingualAttributes,
            ref domainAttributes, ref targetAttributes);
        }
    }
}
