using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.OnlineAccess.OnlineInterface;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Download
{
    /// <summary>
    /// This class provides the basic same functionality for both an
    /// UILess and an UI driven downloading mechanism.
    /// </summary>
    internal abstract class LoadBase
    {
        /// <summary>
        /// The current working context
        /// </summary>
        protected readonly IWorkingContext m_WorkingContext;

        /// <summary>
        /// This member holds a reference to the ILoad
        /// service.
        /// </summary>
        private ILoad m_Load;

        /// <summary>
        /// This member holds a reference to the ILegitimationService
        /// service.
        /// </summary>
        private ILegitimationService m_LegitimationService;

        /// <summary>
        /// This member holds the callback function delegate that is needed
        /// to start the download with a callback for legitimation purposes.
        /// </summary>
        private readonly LoadExternalLegitimationCallback m_LoadLegitimationCallback;

        /// <summary>
        /// String constant for the requesting the ILoad service.
        /// </summary>
        private const string s_LoadService = "Siemens.Automation.DomainServices.LoadService.LoadCommands";

        /// <summary>
        /// String constant for the requesting the ILegitimationService service.
        /// </summary>
        private const string s_LegitimateService = "Siemens.Automation.DomainServices.LegitimationService";

        /// <summary>
        /// Provides access to Load as lazy instantiated member.
        /// </summary>
        protected ILoad Load
        {
            get
            {
                // A null lookup is not cached, so each access retries loading the service until it
                // succeeds.
                return m_Load ?? (m_Load = m_WorkingContext.DlcManager.Load(s_LoadService) as ILoad);
            }
        }

        /// <summary>
        /// Provide access to Legitimation as lazy instantiated member.
        /// </summary>
        protected ILegitimationService LegitimationService
        {
            get
            {
                return m_LegitimationService ?? (m_LegitimationService = 
                    m_WorkingContext.DlcManager.Load(s_LegitimateService) as ILegitimationService);
            }
        }

        /// <summary>
        /// Constructor to ensure that an workingContext is passed.
        /// </summary>
        /// <exception cref="ArgumentNullException">throws an exception, if the passed <code>workingContext</code> is invalid.</exception>
        /// <param name="workingContext"></param>
        internal LoadBase(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            m_WorkingContext = workingContext;
            // Every download gets the same callback, which always refuses.
            m_LoadLegitimationCallback = LegitimateViaDialogBox;
        }

        /// <summary>
        /// This property determines if a downloadCommandArgument needs to be set for client based 
        /// PG downloading.
        /// </summary>
        protected void HandleUsageOfLoadExternalLegitimationCallback(NameObjectCollection downloadcommandArgs)
        {
            if (!downloadcommandArgs.AllKeys.Contains("UseLoadExternalLegitimationCallback"))
            {
                return;
            }

            // The comparison is ordinal, so only the exact lowercase "true" enables the callback;
            // "True" leaves it unset.
            if (string.CompareOrdinal(downloadcommandArgs["UseLoadExternalLegitimationCallback"] as string, "true") == 0)
            {
                downloadcommandArgs["LoadExternalLegitimationCallback"] = m_LoadLegitimationCallback;
            }
        }

        /// <summary>
        /// This methods tries to solve possible load handicaps by building a default solution.
        /// </summary>
        /// <param name="loadSettingService">The loadsettingservice that should be used.</param>
        /// <returns>True if the download process is still enabled.</returns>
        protected bool SolveLoadHandicaps(ILoadSettingService loadSettingService)
        {
            // Each handicap is changed in place on the setting object; the service's Enabled flag
            // reports the overall result.
            foreach (var loadSetting in loadSettingService.GetLoadHandicapSettings())
            {
                var loadSelectionSetting = loadSetting as ILoadSettingSelection;
                if (loadSelectionSetting != null)
                {
                    // The bound is inclusive, so choices 0 to MaximumSelection are all tried. If
                    // none clears the handicap, the last choice stays selected.
                    for (var loadSelection = 0; loadSelection <= loadSelectionSetting.MaximumSelection; loadSelection++)
                    {
                        loadSelectionSetting.Choose(loadSelection);
                        if (!(loadSelectionSetting as ILoadSetting).IsLoadHandicap)
                        {
                            break;
                        }
                    }

                    continue;
                }

                var loadCheckSetting = loadSetting as ILoadSettingCheck;
                if (loadCheckSetting != null)
                {
                    // A checked or unchecked box is flipped once. It is not checked again, so a
                    // box that stays a handicap in both states is left flipped.
                    switch (loadCheckSetting.CheckState)
                    {
                        case LoadSettingCheckState.Checked:
                            loadCheckSetting.CheckState = LoadSettingCheckState.Unchecked;
                            break;
                        case LoadSettingCheckState.Unchecked:
                            loadCheckSetting.CheckState = LoadSettingCheckState.Checked;
                            break;
                        case LoadSettingCheckState.Indeterminate:
                            loadCheckSetting.CheckState = LoadSettingCheckState.Checked;
                            if ((loadCheckSetting as ILoadSetting).IsLoadHandicap)
                            {
                                // checked is not accepted either -> fall back to unchecked
                                loadCheckSetting.CheckState = LoadSettingCheckState.Unchecked; 
                            }
                            break;
                    }

                    continue;
                }

                var loadPasswordSetting = loadSetting as ILoadSettingPassword;
                if (loadPasswordSetting != null)
                {
                    SecurePassword securePassword = SecurePassword.Create("1");

                    loadPasswordSetting.Legitimate(securePassword);
                   
                }
            }

            // The return value is not checked against each setting, only against Enabled after all
            // changes are made.
            return loadSettingService.Enabled;
        }

        /// <summary>
        /// Internal base method that performs the whole downloads process.
        /// </summary>
        /// <param name="objectToDownload">Object that should be downloaded.</param>
        /// <param name="commandArguments">Download command arguments.</param>
        /// <returns>Contains information about the finished download process.</returns>
        protected IDownloadReturnValue Download(ICoreObject objectToDownload, NameObjectCollection commandArguments)
        {
           IDownloadReturnValue downloadReturnValue = null;

            try
            {
                // Steps must run in this order: prepare, settle handicaps, download, settle
                // handicaps raised during download, then finish.
                var loadSettingService = Load.PrepareDownload(objectToDownload, commandArguments);

                if (SolveLoadHandicaps(loadSettingService))
                {
                    // Download is only called when the first pass left the load enabled. Otherwise
                    // the result stays null and the load is cancelled.
                    loadSettingService = Load.Download();
                    // The result of this second pass is not checked; FinishDownload runs either
                    // way.
                    SolveLoadHandicaps(loadSettingService);
                    downloadReturnValue = Load.FinishDownload();
                }
            }
            catch (LoadUserException)
            {
                // A user-level load exception becomes a null result, so the caller sees a failed
                // download instead of an exception.
                downloadReturnValue = null;
            }

            // Null here covers three cases: an exception, a first pass that left the load
            // disabled, or a null from FinishDownload. Each of them cancels the load.
            if (downloadReturnValue == null)
            {
                Load.Cancel();
            }

            return downloadReturnValue;
        }


        private bool LegitimateViaDialogBox(IConnection connection, NeededProtectionLevel neededProtectionLevel)
        {
            // client based downloading is not allowed!
            return false;
        }
    }
}
