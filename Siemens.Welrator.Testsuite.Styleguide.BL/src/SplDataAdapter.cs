using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Styleguide.BL.AdditionalProperty;
using Siemens.Welrator.Testsuite.Styleguide.BL.AdditionalProperty.Interfaces;
using Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.Execution;

namespace Siemens.Welrator.Testsuite.Styleguide.BL
{
    /// <summary>
    /// Data adapter to communicate with Welrator Platform to perform Styleguide rules.
    /// </summary>
    internal class SplDataAdapter
    {
        #region Internal Methods

        /// <summary>
        /// Gets the Targets data.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="ruleAttributes">The rule attributes.</param>
        /// <param name="blDataProvider">The BLDataProvider.</param>
        /// <returns>
        /// Collection of scope objects are returned.
        /// </returns>
        internal ITiaObject GetScopeData(object target, Dictionary<string, object> ruleAttributes, ITargetBlDataProvider blDataProvider)
        {
            if (blDataProvider == null)
            {
                throw new ArgumentNullException("Target-BL configuration not available");
            }

            // The rule's "Type" value names the rule attribute that holds the scope field. A
            // missing "Type" or "ObjectSelector" key throws KeyNotFoundException from the indexer.
            RuleExecutionHelper ruleHelper = new RuleExecutionHelper();
            //Rule executes on Objects as Fields
            string scopeField = ruleHelper.GetRuleProperty(ruleAttributes, ruleAttributes["Type"].ToString());
            string objectSelector = ruleAttributes["ObjectSelector"].ToString();

            // Both values must be non-empty before the provider is queried.
            if (string.IsNullOrEmpty(scopeField) || string.IsNullOrEmpty(objectSelector))
            {
                throw new InvalidOperationException("Rule Attributes are not valid");
            }

            AdditionalPropertyDataHelper helper = new AdditionalPropertyDataHelper();
            //WB-1949: Additional Property
            if (helper.DoesRuleContainAdditionalAttribute(ruleAttributes))
            {
                // The last argument is true only on this path, when the rule carries a non-empty
                // additional property.
                ITiaObject scopeData = blDataProvider.GetObject(target, scopeField, objectSelector, true);

                // Only this path rejects a null result. The plain path below returns null to the
                // caller unchanged.
                if (scopeData == null)
                {
                    throw new InvalidOperationException("ScopeData is not valid");
                }

                // This is the same first-entry lookup as DoesRuleContainAdditionalAttribute, so
                // the filter applied is the one that was tested.
                Dictionary<string, object> additionalProperty = (ruleAttributes["AdditionalProperties"] as List<Dictionary<string, object>>).FirstOrDefault();
                // This call returns nothing, so any filtering shows up on the scopeData object
                // returned below.
                ApplyAdditionalPropertyToScopeData(scopeData, additionalProperty, objectSelector);
                return scopeData;
            }

            return blDataProvider.GetObject(target, scopeField, objectSelector, false);
        }

        /// <summary>
        /// Applies the additional filter to scope data.
        /// </summary>
        /// <param name="scopeData">The scope data.</param>
        /// <param name="additionalProperty">The additional property.</param>
        /// <param name="objectSelector">The object selector.</param>
        /// <exception cref="System.ArgumentNullException">
        /// scopeData
        /// or
        /// additionalProperty
        /// </exception>
        /// <exception cref="System.InvalidOperationException">Additional Filter value is null/Empty</exception>
        internal void ApplyAdditionalPropertyToScopeData(ITiaObject scopeData, IDictionary<string, object> additionalProperty, string objectSelector)
        {
            if (scopeData == null)
            {
                throw new ArgumentNullException("scopeData");
            }

            if (additionalProperty == null)
            {
                throw new ArgumentNullException("additionalProperty");
            }

            AdditionalPropertyDataHelper helper = new AdditionalPropertyDataHelper();
            // The "AdditionalProperty" entry names the filter kind. A blank value is rejected
            // before the lookup.
            string additionalFilter = helper.GetElementFromDictionary(additionalProperty, "AdditionalProperty");

            if (string.IsNullOrWhiteSpace(additionalFilter))
            {
                throw new InvalidOperationException("Additional Filter value is null/Empty");
            }

            IDataFilter dataFilter = GetDataFilter(additionalFilter);
            dataFilter.ApplyAdditionalProperty(scopeData, additionalProperty, objectSelector);
        }

        /// <summary>
        /// Gets the type of the data filter.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns></returns>
        private IDataFilter GetDataFilter(string property)
        {
            // Matching is exact and case-sensitive. An unknown name falls back to
            // NullTypeAdditionalProperty instead of throwing.
            switch (property)
            {
                case "MemberType":
                    return new MemberTypeAdditionalProperty();
                case "DataType":
                    return new DataTypeAdditionalProperty();
                case "BlockType":
                    return new BlockTypeAdditionalProperty();
                default:
                    return new NullTypeAdditionalProperty();
            }
        }
    }
        #endregion
}
