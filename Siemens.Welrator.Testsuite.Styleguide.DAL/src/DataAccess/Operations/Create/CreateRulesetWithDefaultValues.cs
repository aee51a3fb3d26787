using System.Collections.Generic;
using System.Linq;

using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Naming;
using Siemens.Welrator.Testsuite.Common.Services.Utility;
using Siemens.Welrator.Testsuite.Styleguide.Common;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations.Create
{
    /// <summary>
    /// This is the Create ruleset with the predifined values. The scenario which uses this operation is:
    /// in the Clien -> User clicks on create new ruleset
    /// </summary>
    internal class CreateRulesetWithDefaultValues : CreateRuleset
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parentObject">IPlatformWrapper object representing the parent</param>
        /// <param name="cacheName">Name of the local cache</param>
        public CreateRulesetWithDefaultValues(IPlatformWrapper parentObject, string cacheName)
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
            // Invalid input throws before any name is generated, so a bad batch leaves nothing
            // half processed.
            ValidateInputParameters(informationList);

            var processedInformationList = new List<TestsuiteInformation>();
            // A snapshot of the cached names. Names created in this batch are added below, so each
            // item in one call gets a distinct name.
            var existingNames = Cache.Values.Select(x => x.Name).ToList();
            foreach (var information in informationList)
            {
                // The unique name is derived from the default ruleset resource text and "_". It
                // becomes both the name and the value passed to GenerateDefaultParams.
                var id = NameProvider.GiveUniqueName(Resources.Default_Ruleset, "_", existingNames);

                // The caller's Data is copied so that adding the defaults does not change the
                // input dictionary.
                var data =
                    new Dictionary<string, object>(information.Data.ToDictionary(x => x.Key, y => y.Value).ToDictionary(
                        x => x.Key, y => y.Value));
                data.AddRange(GenerateDefaultParams(id));
                // Without this, two items in the same call would both receive the same name, since
                // the cache is only updated after storage creation.
                existingNames.Add(id); //adding the default name to the existing list

                // Only Data is replaced. The command, ids and undo text are carried over
                // unchanged.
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
            // Both flags are false. Their meaning is defined by ValidationUtility.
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
