/*
 * Reports the outcome of loading OPC UA server interface folders in the feedback general tab,
 * grouped by system testcase. DisplayResult checks its input, reaches the feedback service through
 * the first browsable's working context, and stops early when every file came from the cache.
 * Otherwise it logs a "Systemtest" root cell and calls DisplayResultPerTestcase once for each
 * browsable. That method walks every result group, adds a testcase cell when needed, and logs
 * either an invalid folder path or the per-file outcomes from DisplayOpcuaFileReaderResult. Every
 * message is logged through LogInGeneralTab, which returns the new cell so that callers can nest
 * entries under it.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.Basics.Goto;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;
using Siemens.Welrator.Testsuite.Common.Validators;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement
{
    /// <summary>
    /// Class to deal with display server interface load result.
    /// </summary>
    class DisplayLoadServerInterfaceResult
    {
        
        /// <summary>
        /// Method to display server interface loaded result in Feedback window.
        /// </summary>
        /// <param name="opcuaFolderReaderResultList">opcuaFolderReaderResult.</param>
        /// <param name="systemTestcaseBrowsables">systemTestcaseBrowsables.</param>
        internal void DisplayResult(ICollection<ICollection<IOpcuaFolderReaderResult>> opcuaFolderReaderResultList, List<IBrowsable> systemTestcaseBrowsables)
        {
            if (opcuaFolderReaderResultList == null)
            {
                throw new ArgumentNullException(nameof(opcuaFolderReaderResultList));
            }

            if (systemTestcaseBrowsables == null)
            {
                throw new ArgumentNullException(nameof(systemTestcaseBrowsables));
            }

            // An empty list is rejected because the feedback service is loaded through its first
            // element below.
            if (systemTestcaseBrowsables.Count == 0)
            {
                throw new ArgumentException("systemTestcaseBrowsables count is 0");
            }

            //Get the FeedbackContext
            var feedbackContext = ((IFeedbackService)systemTestcaseBrowsables.FirstOrDefault().GetService<IWorkingContext>().DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService")).DefaultContext;

            // The check spans every file of every group. An empty outer list, or empty groups,
            // count as fully cached, so nothing is logged. For example, one file with
            // IsFileReadFromCache false among many cached files is enough to go on.
            var isOpcUaFilesCached = opcuaFolderReaderResultList.All(x => x.All(y => y.IsFileReadFromCache));
            if (isOpcUaFilesCached) return;

            // The root cell has no parent and no navigator, and passes an empty file name as its
            // format argument.
            IMessageCell systemTestCell = this.LogInGeneralTab(feedbackContext, null, "Systemtest", string.Empty, null);

            foreach (var systemTestcaseBrowsable in systemTestcaseBrowsables)
            {
                // Each testcase scans the whole result list again and picks out only the entries
                // that carry its own Id.
                this.DisplayResultPerTestcase(feedbackContext, systemTestcaseBrowsable, systemTestCell, opcuaFolderReaderResultList);
            }
        }

        /// <summary>
        /// Method to display the result per testcase.
        /// </summary>
        /// <param name="feedbackContext">feedbackContext event from dlc service</param>
        /// <param name="systemTestcaseBrowsable">The system testcase browsable element</param>
        /// <param name="systemTestCell">systemTestCell.</param>
        /// <param name="opcuaFolderReaderResultList">opcuaFolderReaderResult.</param>
        private void DisplayResultPerTestcase(IFeedbackContext feedbackContext, IBrowsable systemTestcaseBrowsable, IMessageCell systemTestCell, IEnumerable<ICollection<IOpcuaFolderReaderResult>> opcuaFolderReaderResultList)
        {
            foreach (var opcuaFolderReaderResult in opcuaFolderReaderResultList)
            {
                // This stays null when the group has no testcase cell, and the entries below are
                // then logged with a null parent cell.
                IMessageCell testcaseCell = null;

                // The Any check runs first, so First is never called on an empty group. Only the
                // first entry's SystemTestcaseId decides whether the cell is created, while the
                // loop below checks the Id of each entry.
                if (opcuaFolderReaderResult.Any(x => x.IsFileReadFromCache == false) && opcuaFolderReaderResult.First().SystemTestcaseId == systemTestcaseBrowsable.GetService<ISystemTestcaseDO>().Id)
                {
                    testcaseCell = this.LogInGeneralTab(feedbackContext, systemTestCell, "TestcaseName", systemTestcaseBrowsable.GetService<ISystemTestcaseDO>().Name, systemTestcaseBrowsable);
                }

                foreach (var opcuaFolderReader in opcuaFolderReaderResult)
                {
                    // Entries of other testcases are skipped here and picked up when the outer
                    // loop reaches their browsable.
                    if (opcuaFolderReader.SystemTestcaseId == systemTestcaseBrowsable.GetService<ISystemTestcaseDO>().Id)
                    {
                        // Any result other than Success logs only FolderPathIsInvalid, and the
                        // files of that folder are not examined.
                        if (opcuaFolderReader.FolderPathValidationResult != FolderPathValidationResult.Success)
                        {
                            this.LogInGeneralTab(feedbackContext, testcaseCell, "FolderPathIsInvalid", string.Empty, null);
                        }
                        else
                        {
                            this.DisplayOpcuaFileReaderResult(feedbackContext, opcuaFolderReader, testcaseCell);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method to Display result of OpcUaFile reader result.
        /// </summary>
        /// <param name="feedbackContext">Feedback context.</param>
        /// <param name="opcuaFolderReaderResult">OpcUaFile reader result.</param>
        /// <param name="testcaseCell">Message cell corresponding to testcase.</param>
        private void DisplayOpcuaFileReaderResult(IFeedbackContext feedbackContext, IOpcuaFolderReaderResult opcuaFolderReaderResult, IMessageCell testcaseCell)
        {
            // All returns true for an empty file list as well. In that case, and when every file
            // failed, a single failure message replaces the per-file lines.
            if (opcuaFolderReaderResult.OpcuaFileReaderResultList.All(x => x.FileReaderStatus == FileErrorCode.ProcessCompletedWithError))
            {
                this.LogInGeneralTab(feedbackContext, testcaseCell, "Failed_LoadServerInterfacesXml", string.Empty, null);
                // Returning here keeps the loop below from logging the same failure once per file.
                return;
            }

            foreach (OpcuaFileReaderResult opcuaFileReaderResult in opcuaFolderReaderResult.OpcuaFileReaderResultList)
            {
                // A status outside the three cases handled here logs nothing for that file.
                switch (opcuaFileReaderResult.FileReaderStatus)
                {
                    case FileErrorCode.ProcessCompletedSuccessfully:
                        // The file name is passed as the message's format argument, so the success
                        // text can show which file loaded.
                        this.LogInGeneralTab(feedbackContext, testcaseCell, "Success_LoadServerInterfacesXml", opcuaFileReaderResult.FileName, null);
                        break;

                    case FileErrorCode.ProcessCompletedWithWarnings:
                        this.LogInGeneralTab(feedbackContext, testcaseCell, "Warning_LoadServerInterfacesXml", opcuaFileReaderResult.FileName, null);
                        break;

                    case FileErrorCode.ProcessCompletedWithError:
                        // A failed file logs the generic failure text with an empty file name,
                        // unlike the success and warning cases.
                        this.LogInGeneralTab(feedbackContext, testcaseCell, "Failed_LoadServerInterfacesXml", string.Empty, null);
                        break;
                }
            }
        }

        /// <summary>
        /// Method to log messages in the Feedback General Tab.
        /// </summary>
        /// <param name="feedbackContext">Feedback context</param>
        /// <param name="parentCell">Parent Message Cell</param>
        /// <param name="messageId">Resource messageId.</param>
        /// <param name="fileName">settingglobale.xml.</param>
        /// <param name="selectedBrowsable">selectedBrowsable.</param>
        /// <returns>Message cell based on the settings made</returns>       
        private IMessageCell LogInGeneralTab(IFeedbackContext feedbackContext, IMessageCell parentCell, string messageId, string fileName, IBrowsable selectedBrowsable)
        {
            ILocationNavigator locationNavigator = null;
            // A navigator is built only when a browsable is given, so only testcase cells let the
            // user jump to the editor.
            if (selectedBrowsable != null)
            {
                locationNavigator = this.GetLocationNavigator(selectedBrowsable);
            }

            // The combined flags select normal display and the General tab.
            var messageDisplayStrategy = DisplayStrategy.Normal | DisplayStrategy.General;
            // The file name is wrapped as the only format argument of the resource text. The
            // navigator may be null here.
            var messageParameters = new MessageCellParameters(locationNavigator, string.Empty, false, new Object[] { fileName });
            // The messageId is looked up under the "Testsuite.SystemTest.FeedbackMessage"
            // resource, and the new cell is returned so that callers can use it as a parent.
            return feedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", messageId, messageDisplayStrategy, messageParameters, null, parentCell);
        }

        /// <summary>
        /// Methos to get the location navigator of the selected Browsable.
        /// </summary>
        /// <param name="selectedBrowsable">The selected Browsable element</param>
        /// <returns>Location navigator</returns>
        private ILocationNavigator GetLocationNavigator(IBrowsable selectedBrowsable)
        {
            // The location text is resolved from the "Systemtest" resource in the module that
            // holds the FeedbackWindow string resources.
            MultilingualText locationText = MultilingualTextFactory.CreateResourceBased("Systemtest", typeof(Common.StringResources.FeedbackWindow).Assembly.ManifestModule.Name, typeof(Common.StringResources.FeedbackWindow).ToString());
            // Activating the navigator runs "Application.EditObject" on the browsable with no
            // extra arguments, which opens its editor.
            return StandardLocationNavigator.Create(new StandardLocationNavigatorData
            {
                CommandId = "Application.EditObject",
                CommandObjects = new IBrowsable[] { selectedBrowsable },
                CommandArguments = null,
                LocationText = locationText
            });
        }
    }
}
