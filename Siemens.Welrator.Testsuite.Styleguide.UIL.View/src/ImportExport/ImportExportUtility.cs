/*
 * Helpers for import and export commands: collecting the rulesets behind a selection, building the
 * dialog payload from a stored folder setting, and writing a changed folder back.
 * GetRulesetCollection keeps selected ruleset browsables as they are and expands anything else
 * through GetRulesetsFromFolder, which queries the browsing extension's AggregatedElements
 * relation. GetPayloadWithInitialSettings reads the setting key passed as storageLocation, and
 * UpdatePathInSettings writes to it.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.ImportExport
{
    internal class ImportExportUtility
    {
        /// <summary>
        /// Selection items that are not IBrowsable are skipped without error. Example: selecting
        /// one ruleset and one folder that holds two rulesets yields three entries, in selection
        /// order. Duplicates are not removed, so a ruleset selected both directly and through its
        /// folder appears twice.
        /// </summary>
        internal List<IBrowsable> GetRulesetCollection(RulesetBrowsingExtension rulesetBrowsingExtension, IList commandObjects)
        {
            if (commandObjects == null)
            {
                throw new ArgumentNullException(nameof(commandObjects));
            }

            if (rulesetBrowsingExtension == null)
            {
                throw new ArgumentNullException(nameof(rulesetBrowsingExtension));
            }
                

            List<IBrowsable> selectedRulesets = new List<IBrowsable>();

            foreach (object commandObject in commandObjects)
            {
                IBrowsable currentObject = commandObject as IBrowsable;
                if (currentObject != null)
                {
                    // A null browsable type fails this test through the null-conditional, and the
                    // item is then treated as a folder.
                    if (currentObject.GetBrowsableType()?.TypeName == "Styleguide.Browsable.Ruleset")
                    {
                        selectedRulesets.Add(currentObject);
                    }
                    else
                    {
                        List<IBrowsable> styleguideFolders = GetRulesetsFromFolder(rulesetBrowsingExtension, currentObject);
                        if (styleguideFolders != null)
                        {
                            selectedRulesets.AddRange(styleguideFolders);
                        }
                    }
                }
            }
            return selectedRulesets;
        }

        /// <summary>
        /// Asks the extension for AggregatedElements children with no filter, sorter or target
        /// collection. The extension returns an empty collection for any parent that is not a
        /// styleguide folder, and Cast throws if a child is not an IBrowsable.
        /// </summary>
        internal List<IBrowsable> GetRulesetsFromFolder(RulesetBrowsingExtension rulesetBrowsingExtension, IBrowsable styleguideFolder)
        {
            if (styleguideFolder == null)
            {
                throw new ArgumentNullException(nameof(styleguideFolder));
            }

            return rulesetBrowsingExtension.GetAdditionalChildren(styleguideFolder, new string[] { "AggregatedElements" }, null, null, null).Cast<IBrowsable>().ToList<IBrowsable>();
        }

        internal IImportExportPayload GetPayloadWithInitialSettings(ImportExportDialogModes mode, ISettingsService settingService, string storageLocation)
        {
            if (settingService == null)
            {
                throw new ArgumentNullException(nameof(settingService));
            }
            
            // Falls back to the process's current directory when nothing has been stored under the
            // key yet.
            string fileLocation = Environment.CurrentDirectory;
            if (settingService.SettingExists(storageLocation))
            {
                fileLocation =
                    settingService.GetValue<string>(storageLocation);
            }

            return new ImportExportPayload(mode, fileLocation);
        }

        internal void UpdatePathInSettings(ISettingsService settingService, string oldPath, string newPath, string storageLocation)
        {
            if (settingService == null)
            {
                throw new ArgumentNullException(nameof(settingService));
            }
            
            // Writes only when the path changed; string inequality compares ordinally and is
            // case-sensitive.
            if (oldPath != newPath)
            {
                settingService.SetValue(storageLocation, newPath);
            }
        }
    }
}
