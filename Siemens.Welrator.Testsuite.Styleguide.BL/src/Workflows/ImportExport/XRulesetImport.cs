/*
 * Imports rulesets from an XML file into storage. ProcessFileContent loads and schema-validates
 * the file, records a load error as an entry with an Invalid schema status, and hands the parsed
 * document to ProcessRulesetContent. Save looks a ruleset up by name through FindRuleset. It then
 * either updates the stored one with the Override option or creates a new one and wraps it as a
 * domain object, recording the outcome in the ImportResult. RulesetInformation builds the name,
 * metadata and accepted-rule dictionary that both the create and update commands send to the data
 * access manager, and the Get helpers read import options from the first TestsuiteInformation's
 * Data dictionary.
 */
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess.Import;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations.Update;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport
{
    /// <summary>
    /// This class is responsible for handling scheme from xrulesets
    /// </summary>
    internal partial class XRulesetImport
    {
        /// <summary>
        /// Passed to each XRulesetFileReader that ProcessFileContent creates.
        /// </summary>
        private IValidationEngine m_RuleEngine;

        // initializes all class members
        public XRulesetImport(IValidationEngine ruleEngine)
        {
            m_RuleEngine = ruleEngine;
        }

        private const string ExportFileExtension = ".xml";

        /// <summary>
        /// Gets the selected path.
        /// </summary>
        /// <param name="informationList">The information list.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">informationList</exception>
        internal string[] GetSelectedPath(List<TestsuiteInformation> informationList)
        {
            // Only the first element is read, so an empty list fails at the indexer rather than
            // here.
            if (informationList == null)
            {
                throw new ArgumentNullException("informationList");
            }

            // Gives an empty array when the key is absent or its value is not a string array, so
            // callers never get null.
            return informationList[0].Data.ContainsKey("FileName") ? (informationList[0].Data["FileName"] as string[] ?? new string[0]) : new string[0];
        }

        /// <summary>
        /// Gets the can extension check support.
        /// </summary>
        /// <param name="testsuiteInformation">The testsuite information.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">testsuiteInformation</exception>
        internal bool GetExtensionInformation(List<TestsuiteInformation> testsuiteInformation)
        {
            if (testsuiteInformation == null)
            {
                throw new ArgumentNullException("testsuiteInformation");
            }

            // A missing key means the check is on; otherwise the value's ToString must equal
            // "True", so a bool true or the string "True" pass, while "true" or a null value give
            // false.
            return testsuiteInformation[0].Data.ContainsKey("ExtensionCheckSupport") ? (testsuiteInformation[0].Data["ExtensionCheckSupport"]?.ToString() == true.ToString()) : true;
        }

        /// <summary>
        /// Gets the domain object to be created.
        /// </summary>
        /// <param name="testsuiteInformation">The testsuite information.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">testsuiteInformation</exception>
        internal bool GetCoreFolderToBeCreated(List<TestsuiteInformation> testsuiteInformation)
        {
            if (testsuiteInformation == null)
            {
                throw new ArgumentNullException("testsuiteInformation");
            }

            // Only this exact type-name string enables core folder creation; CreateRuleset adds
            // the same literal when coreFolderCreationRequired is set.
            return testsuiteInformation[0].Data.ContainsKey("CreateCoreFolder") 
                    ? (string.Equals(testsuiteInformation[0].Data["CreateCoreFolder"]?.ToString(), "Siemens.Automation.DomainModel.FolderData.StyleguideFolder"))
                    : false;
        }

        /// <summary>
        /// This method loads the import file and validates file against schema
        /// </summary>
        /// <param name="filePath">Path of the file.</param>
        /// <param name="extensionToBeValidated"></param>
        /// <returns></returns>
        internal List<RulesetImportInformation> ProcessFileContent(string filePath, bool extensionToBeValidated)
        {
            List<RulesetImportInformation> rulesetImportInformationList = new List<RulesetImportInformation>();
            // A null or empty path, or a wrong extension when validation is requested, yields an
            // empty list without touching the file.
            if (string.IsNullOrEmpty(filePath))
            {
                return rulesetImportInformationList;
            }

            // EndsWith ignores case here, so "set.XML" passes and "set.xml.bak" does not.
            if (extensionToBeValidated && !(filePath.EndsWith(ExportFileExtension, StringComparison.InvariantCultureIgnoreCase)))
            {
                return rulesetImportInformationList;
            }

            XRulesetFileReader xRulesetfilereader = new XRulesetFileReader(m_RuleEngine);
            XElement xDocument;
            FileErrorInformation fileErrorInformation;
            // LoadFile gives schema validity as its return value and reports load problems
            // separately through fileErrorInformation; both are checked below.
            var isSchemaValid = xRulesetfilereader.LoadFile(filePath, out xDocument, out fileErrorInformation); // load file and Validate against Schema
            if (fileErrorInformation.FileLoadStatus != FileLoadStatus.Success)
            {
                // A failed load becomes one list entry carrying the message and load status, with
                // no XRuleset.
                SchemaValidationInformation schemaValidationInformation = new SchemaValidationInformation
                {
                    ErrorMessage = fileErrorInformation.ErrorMessage,
                    SchemaStatus = SchemaStatus.Invalid,
                    LoadStatus = fileErrorInformation.FileLoadStatus
                };

                rulesetImportInformationList.Add(new RulesetImportInformation()
                {
                    ElementInformation = new ElementInformation()
                    {
                        SchemaInformation = schemaValidationInformation
                    },
                    XRuleset = null
                });
            }

            // An invalid schema stops here, returning the error entry if the load also failed, or
            // an empty list otherwise.
            if (!isSchemaValid)
            {
                return rulesetImportInformationList;
            }

            // process document
            ProcessRulesetContent(ref rulesetImportInformationList, xDocument);

            // The list was passed by ref above, so what is returned is whatever
            // ProcessRulesetContent left in it.
            return rulesetImportInformationList;
        }

        internal void Save(XRuleset xRuleset, IDataAccessManager daManager, IDomainObjectManager doManager, IPlatformWrapper platformWrapper, ref ImportResult importResult, bool coreFolderCreationRequired = false)
        {
            if (xRuleset == null)
            {
                throw new ArgumentNullException("xRuleset");
            }

            var name = xRuleset.RulesetName;

            // FindRuleset returns null for a blank name, so such a ruleset always takes the create
            // path.
            var existingRulesetda = FindRuleset(daManager, name);

            if (existingRulesetda != null)
            {
                // if exists then update ruleset
                if (!UpdateRuleset(xRuleset, existingRulesetda, daManager, platformWrapper))
                {
                    // A failed update is neither recorded nor reported, and importResult is left
                    // unchanged.
                    return;
                }

                // Updates record only the stored Id, while creations below record the wrapped
                // domain object.
                importResult.UpdatedRulesetIds.Add(existingRulesetda.Id);
            }
            else
            {
                //create a new ruleset
                var createdRuleset = this.CreateRuleset(xRuleset, daManager, platformWrapper, coreFolderCreationRequired);
                if (createdRuleset == null)
                {
                    return;
                }
                // The created data-access object is wrapped by the domain object manager, and the
                // cast requires the wrapper to be an IRulesetDO.
                var createdRulesetDO = (IRulesetDO)doManager.Create(createdRuleset);
                importResult.CreatedRulesets.Add(createdRulesetDO);
            }
        }

        internal bool IsRulesetUniqueInFile(List<XRuleset> rulesetCollection, out List<string> rulesetNameCollection)
        {
            if (rulesetCollection == null)
            {
                throw new ArgumentNullException("rulesetCollection");
            }

            // Distinct uses the default case-sensitive string comparison, so ["A","B","A"] yields
            // ["A","B"], count 2 against 3, and the method returns false; the out list always
            // holds the distinct names.
            rulesetNameCollection = rulesetCollection.Select(x => x.RulesetName).Distinct().ToList();
            return rulesetNameCollection.Count == rulesetCollection.Count;
        }

        internal bool IsRulesetUniqueInStorage(List<string> rulesetNameCollection, IDataAccessManager daManager)
        {
            if (rulesetNameCollection == null)
            {
                throw new ArgumentNullException("rulesetNameCollection");
            }

            // Stops at the first name already in storage; an empty list returns true, and blank
            // names are never found.
            foreach (var aName in rulesetNameCollection)
            {
                var existingRuleset = FindRuleset(daManager, aName);
                if (existingRuleset != null)
                {
                    return false;
                }
            }

            return true;
        }

        internal IRulesetDA FindRuleset(IDataAccessManager daManager, string rulesetName)
        {
            // Whitespace-only names such as "  " return null without querying storage.
            if (string.IsNullOrEmpty(rulesetName?.Trim()))
            {
                return null;
            }

            var options = new List<TestsuiteInformation>
                        {
                            new TestsuiteInformation
                            {
                                Data = new Dictionary<string, object>
                                        {
                                            {"Name", rulesetName}
                                        }
                            }
                        };
            // The lookup uses its own PlatformWrapper built from null instead of one supplied by
            // the caller.
            var platformWrapper = new PlatformWrapper(null);
            var rulesetDAs = (List<IRulesetDA>)daManager.Execute(platformWrapper, StyleguideOperation.FindRulesetDalObject, options);
            // When several rulesets share the name, only the first match is returned.
            return rulesetDAs.Count > 0 ? rulesetDAs[0] : null;
        }

        private IRulesetDA CreateRuleset(XRuleset xRuleset, IDataAccessManager daManager, IPlatformWrapper platformWrapper, bool coreFolderCreationRequired = false)
        {
            Dictionary<string, object> createRule = CreateRulesetInformation(xRuleset);

            // GetCoreFolderToBeCreated tests for this key and value.
            if (coreFolderCreationRequired)
            {
                createRule.Add("CreateCoreFolder", "Siemens.Automation.DomainModel.FolderData.StyleguideFolder");
            }

            // The undo entry points at the Import_Undo resource in the ExportImportResource
            // assembly, with no format values.
            TestsuiteInformation testsuiteInformation = new TestsuiteInformation
            {
                CommandId = "Testsuite.Create",
                Data = createRule,
                UndoDescription = new UndoDescription()
                {
                    ResourceId = "Import_Undo",
                    ResourceAssembly = typeof(ExportImportResource).Assembly.ManifestModule.Name,
                    TypeName = typeof(ExportImportResource).FullName,
                    SupportedValues = new object[] { }
                }
            };
            var result = (List<IRulesetDA>)daManager.Execute(platformWrapper, StyleguideOperation.CreateRulesetWithImportedValues, new List<TestsuiteInformation> { testsuiteInformation });
            // A null result, or any count other than one, is treated as failure and gives null.
            return result?.Count == 1 ? result[0] : null;
        }

        private bool UpdateRuleset(XRuleset xRuleset, IRulesetDA rulesetDa, IDataAccessManager daManager, IPlatformWrapper platformWrapper)
        {
            // Id targets the stored ruleset found by name; the data carries the imported values
            // plus the Override option.
            TestsuiteInformation testsuiteInformation = new TestsuiteInformation
            {
                Id = rulesetDa.Id,
                CommandId = "Testsuite.Update",
                Data = UpdateRulesetInforamtion(xRuleset),
                UndoDescription = new UndoDescription()
                {
                    ResourceId = "Import_Undo",
                    ResourceAssembly = typeof(ExportImportResource).Assembly.ManifestModule.Name,
                    TypeName = typeof(ExportImportResource).FullName,
                    SupportedValues = new object[] { }
                }
            };

            // The data access manager's result is cast straight to bool and decides whether Save
            // records the update.
            return (bool)daManager.Execute(platformWrapper, StyleguideOperation.UpdateRulesetWithImportedvalues, new List<TestsuiteInformation> { testsuiteInformation });
        }

        /// <summary>
        /// Create data is exactly the shared ruleset information; update data differs only by the
        /// RuleImportOption key.
        /// </summary>
        private Dictionary<string, object> CreateRulesetInformation(XRuleset xRuleset)
        {
            return RulesetInformation(xRuleset);
        }

        private Dictionary<string, object> UpdateRulesetInforamtion(XRuleset xRuleset)
        {
            var updateRule = RulesetInformation(xRuleset);
            updateRule.Add("RuleImportOption", RuleImportOption.Override);
            return updateRule;
        }

        internal Dictionary<string, object> RulesetInformation(XRuleset xRuleset)
        {
            // Name and MetaInfo come straight from the imported ruleset; Rules is added after
            // filtering.
            Dictionary<string, object> rule = new Dictionary<string, object>()
                                              {
                                                  {"Name", xRuleset.RulesetName},
                                                  {"MetaInfo", xRuleset.RulesetAttributes}
                                              };


            //Create Rule details
            List<Dictionary<string, string>> rulesetlist = new List<Dictionary<string, string>>();

            foreach (XRule xRule in xRuleset.Rules)
            {
                // Rules whose values failed schema checks or that have invalid attributes are left
                // out entirely.
                if (xRule.IsSchemaHasValidValue && !xRule.HasInvalidValueAttributes)
                {
                    // A property qualifies when it is schema-valid and has no invalid or missing
                    // attributes; because of Take(1), only the first qualifying one is serialized.
                    if (xRule.AdditionalProperties.Any(xAdditionalProperty => xAdditionalProperty.IsSchemaHasValidValue && !xAdditionalProperty.HasInvalidValueAttributes && xAdditionalProperty.MissingAttributes.Count == 0))
                    {
                        // Add writes into the rule's own attribute dictionary, so building
                        // information twice for the same XRuleset, or for a rule that already has
                        // an AdditionalProperties key, throws on the duplicate key.
                        xRule.RuleAttributes.Add("AdditionalProperties", CreateAdditionalPropertyXMLString(xRule.AdditionalProperties.Where(xAdditionalProperty => xAdditionalProperty.IsSchemaHasValidValue && !xAdditionalProperty.HasInvalidValueAttributes && xAdditionalProperty.MissingAttributes.Count == 0).Take(1).Select(xAdditionalProperty => xAdditionalProperty.AdditionalPropertyAttributes)));
                    }
                    // The list holds the rule's attribute dictionary itself, including any
                    // AdditionalProperties entry just added.
                    rulesetlist.Add(xRule.RuleAttributes);
                }
            }
            rule.Add("Rules", rulesetlist);

            return rule;
        }

        /// <summary>
        /// This method is to create AdditionalPropertyXMLString.
        /// </summary>
        /// <param name="additionalPropertys"></param>
        /// <returns></returns>
        private string CreateAdditionalPropertyXMLString(IEnumerable<IDictionary<string, string>> additionalPropertys)
        {
            // For one property {"Unit":"mm"}, the output is an AdditionalProperties element
            // holding one AdditionalProperty with an Attribute element whose Name is "Unit" and
            // Value is "mm".
            var element = new XElement("AdditionalProperties");
            foreach (var additionalProperty in additionalPropertys)
            {
                var xe = new XElement("AdditionalProperty");
                foreach (var artibute in additionalProperty)
                {
                    // XAttribute rejects a null value, so every attribute value must be non-null.
                    xe.Add(new XElement("Attribute", new XAttribute("Name", artibute.Key), new XAttribute("Value", artibute.Value)));
                }

                element.Add(xe);
            }
            // ToString returns indented XML text, which is stored as a string rule attribute.
            return element.ToString();
        }
    }
}
