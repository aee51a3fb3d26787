/*
 * Answers which kind of message the setup GUI should show and builds the caption and body texts
 * for it, reading the shared static Installer state: Result, TermsCheck, ASUIsRunning and
 * ProductEnvironment. The Is… and Show/Hide methods are simple queries over that state, and the
 * Get… text methods combine them with lookups in the passed Ressources object. The language-pack
 * upgrade check caches its answer and the affected LCIDs in instance fields. On the first
 * evaluation in upgrade mode it also appends a warning child result to Installer.Result.
 * GetLPsLanguageList and the GetMessageText2/3 methods reuse that cached state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Sia.Engine.Prod;
using Siemens.Automation.Setup.Sia.Gui.Controls;
using Siemens.Automation.Setup.Sia.Gui.Environ;
using Siemens.Automation.Setup.Sia.Gui.Properties;

namespace Siemens.Automation.Setup.Sia.Gui
{
    /// <summary>
    /// Holds information about the message types for a specific form set
    /// </summary>
    public class ErrorInfo : MessageSender
    {
		/// <summary>
		/// Set only after the check has run in upgrade mode, so outside upgrade mode every call
		/// checks again and returns false.
		/// </summary>
		private bool m_bUpgradeWarningOldLPInitialized;
		private bool m_bUpgradeWarningOldLPValue;
		/// <summary>
		/// LCIDs whose language packs change during the upgrade; empty until the upgrade-mode check
		/// runs, and GetLPsLanguageList builds one entry per element.
		/// </summary>
		private List<Int32> m_lstUpgradeWarningLCIDs;

        #region Construction

        public ErrorInfo()
        {
			m_lstUpgradeWarningLCIDs = new List<Int32>();
		}

		public bool IsError()
		{
			return Installer.Result.Failed;
		}

		public bool IsWarning()
		{
			return Installer.Result.IsWarning;
		}

		public bool IsInfo()
		{
			return Installer.Result.IsInfo;
		}

        /// <summary>
        /// True only when a TermsCheck exists and carries a non-empty information message;
        /// GetMessageText5 uses this to decide whether to show the resolved terms text.
        /// </summary>
        public Boolean IsRetry()
        {
            Boolean bRetry = false;
            if (Installer.TermsCheck != null)
            {
                bRetry = !String.IsNullOrEmpty(Installer.TermsCheck.InformationMessage);
            }
            return (bRetry);
        }

        public Boolean IsASUInstallationRunning()
        {
            Boolean bAsuRunning = Installer.ASUIsRunning;
            return (bAsuRunning);
        }

		/// <summary>
		/// The caching flag makes sure the warning child result is added to Installer.Result at
		/// most once per instance, even though caption, message and list methods all call this
		/// repeatedly.
		/// </summary>
		public bool IsWarningUpdrageWhileOldLangPacks()
		{
			MessageSender Method = new MessageSender("ErrorInfo");
			Method.SetContext("IsWarningUpdrageWhileOldLangPacks()");

			if (m_bUpgradeWarningOldLPInitialized)
			{
				return m_bUpgradeWarningOldLPValue;
			}

			if ((Installer.ProductEnvironment != null) && Installer.ProductEnvironment.IsUpgradeMode)
			{
				m_lstUpgradeWarningLCIDs = Installer.ProductEnvironment.GetChangedLCIDsWhileProductUpgrade();
				m_bUpgradeWarningOldLPValue = false;

				if (m_lstUpgradeWarningLCIDs.Count > 0)
				{
                    Method.RaiseLogMessage(LogMessageSeverity.Status, "language pack will be removed from the system during the installation ");
					m_bUpgradeWarningOldLPValue = true;
					// The child result is tagged with the ProductUpgrade action, the same action
					// GetCaptionText checks to pick the language-pack caption.
					InstallerResult result = new InstallerResult(InstallerAction.ProductUpgrade, InstallerError.UpgradeWarningOldLanguagePacksWillBeRemovedSoon, false, true, "language pack will be removed from the system during the installation ");
					Installer.Result.ChildResults.Add(result);
				}

				m_bUpgradeWarningOldLPInitialized = true;
			}

			return m_bUpgradeWarningOldLPValue;
		}

		/// <summary>
		/// Returns true at the first failed start condition that has a message and lacks the
		/// AllwaysContinue bits; bResult is never changed, so otherwise the answer is false.
		/// </summary>
		public bool ShowInfoProductInit()
		{
			bool bResult = false;

			if (Installer.ProductEnvironment != null)
			{
				foreach (ProductInfo info in Installer.ProductEnvironment.ProductsInfosInitFailed)
				{
					foreach (Engine.Environ.ProductInitResult productInitResult in info.StartConditionsFailed)
					{
                        // The mask test requires every AllwaysContinue bit, so a condition
                        // carrying only some of them still counts as blocking.
                        if (!String.IsNullOrEmpty(productInitResult.GetResultMessage()) && (productInitResult.Attributes & Installer.StartCondAttribs.AllwaysContinue) != Installer.StartCondAttribs.AllwaysContinue)
						{
							return (true);
						}
					}
				}
			}

			return (bResult);
		}

		/// <summary>
		/// True only when the worst result exists, has not failed, and is PackageRefMissing or
		/// ProductDoesNotExist, and every failed start condition is silent (empty message or
		/// AllwaysContinue). The first non-silent condition returns false, and with no failed start
		/// conditions at all the result stays false.
		/// </summary>
		public bool HideDialogIfWarningProductInitOccured()
		{
            bool bResult = false;
			InstallerResult resultWorst = Engine.InstallerResult.GetWorstResult(Installer.Result);
			if (resultWorst != null && !resultWorst.Failed)
			{
				if (resultWorst.Result == InstallerError.PackageRefMissing ||
					resultWorst.Result == InstallerError.ProductDoesNotExist)
				{
					if (Installer.ProductEnvironment != null)
					{
						foreach (ProductInfo info in Installer.ProductEnvironment.ProductsInfosInitFailed)
						{
							foreach (Engine.Environ.ProductInitResult productInitResult in info.StartConditionsFailed)
							{
                                if (String.IsNullOrEmpty(productInitResult.GetResultMessage()) || (productInitResult.Attributes & Installer.StartCondAttribs.AllwaysContinue) == Installer.StartCondAttribs.AllwaysContinue)
								{
									bResult = true;
								}
								else
								{
									return false;
                                }
							}
						}
					}
				}
			}
			return (bResult);
		}

        #endregion

        
		#region Construct error texts

		/// <summary>
		/// Defaults to the enum name of the worst result's action and assumes GetWorstResult
		/// returns a non-null result, because its Action is read directly.
		/// </summary>
		public string GetCaptionText(Ressources resources)
		{
			InstallerResult result = Engine.InstallerResult.GetWorstResult(Installer.Result);
			string strText = result.Action.ToString();

			switch (result.Action)
			{
				case InstallerAction.PrerequisiteCheck:
					if (result.Result == InstallerError.PrereqOsNotSupported)
					{
						strText = resources.GetRessource(Ressources.RessourceID.UnsupportedOS);
					}
					else
					{
                    strText = resources.GetRessource(Ressources.RessourceID.FailedPrerequisites);
				}
					break;

				case InstallerAction.ProductUpgrade:
					// The language-pack caption is used only when the overall result is neither an
					// error nor a warning; the call may add the warning child result as a side
					// effect.
					if ((this.IsWarningUpdrageWhileOldLangPacks() == true) && (this.IsError() == false) && (this.IsWarning() == false))
					{
						strText = resources.GetRessource(Ressources.RessourceID.ProdUpgdWarningOldLPsCaption);
					}
					break;

				case InstallerAction.ProductInit:
					strText = resources.GetRessource(Ressources.RessourceID.ProdInitFailedCaption);
					break;
			}
			return (strText);
		}

		/// <summary>
		/// Builds the message texts only when the top-level result has no error message of its own.
		/// If it has one, nothing is collected and an empty string is returned.
		/// </summary>
		public string GetErrorText(Ressources resources)
		{
			string strText = Installer.Result.ErrorMessage;
			List<string> lstErrorMessages = new List<string>();
            List<InstallerResult> wantedResults = new List<InstallerResult>();
			string strError = String.Empty;

			if (String.IsNullOrEmpty(strText))
			{
				InstallerResult resultWorst = Engine.InstallerResult.GetWorstResult(Installer.Result);
				var resultRelevant = Engine.InstallerResult.GetRelevantResults(Installer.Result);
				if (resultRelevant != null)
                {
					wantedResults = resultRelevant;	
				}
				
				// If there is an errror we show only the error
				if (resultWorst.Failed && wantedResults.Count > 0)
				{
					wantedResults.Clear();
					wantedResults.Add(resultWorst);
				}
				
				foreach (InstallerResult item in wantedResults)
				{
					InstallerError errResult = item.Result;

                switch (errResult)
                    {
						case InstallerError.PrereqOsNotSupported:
                            if (item.Failed)
                            {
                                strText = resources.GetRessource(Ressources.RessourceID.UnsupportedOSDetails);
                            }
                            else
                            {
                                strText = resources.GetRessource(Ressources.RessourceID.UnsupportedOSWarning);
                            }
							break;

                        case InstallerError.InstallerAlreadyRunning:
							strText = resources.GetRessource(Ressources.RessourceID.AlreadyRunning);
                            break;

						// The access-denied constant is matched by casting it to InstallerError,
						// so it must share the numeric value space of the enum.
						case (InstallerError)InstallerBase.ERROR_ACCESS_DENIED:
							strText = resources.GetRessource(Ressources.RessourceID.Msg_ErrorUserRights);
							break;

						case InstallerError.InvalidBundlePath:
							strText = resources.GetRessource(Ressources.RessourceID.BundlePathNoAccess);
							break;

						default:
							strText = item.ErrorMessage;

		                    // Every product is visited and each match overwrites strText, so the
		                    // last matching product wins, and a failed mandatory product overrides
		                    // an info caption set earlier in the same pass. ProductEnvironment
		                    // must be non-null here.
		                    if (item.Action == InstallerAction.ProductInit)
		                    {
								foreach (ProductInfo info in Installer.ProductEnvironment.ProductInfos)
								{
									if (info.InitResult.IsInfo)
									{
										strText = resources.GetRessource(Ressources.RessourceID.ProdInitFailedCaption, false, info.Properties);
									}
									if (info.IsMandatory && info.InitResult.Failed)
									{
										switch (info.InitResult.Result)
										{
											case InstallerError.ProductDoesNotExist:
												strText = resources.GetRessource(Ressources.RessourceID.ProdInitFailedText, false, info.Properties);
												break;

											case InstallerError.ProductVersionIsLower:
												strText = resources.GetRessource(Ressources.RessourceID.ProdInitBiggerVersion, false, info.Properties);
												break;

											case InstallerError.ProductEditionIsLower:
												strText = resources.GetRessource(Ressources.RessourceID.ProdInitBiggerEdition, false, info.Properties);
												break;

											case InstallerError.ProductMissing:
												strText = resources.GetRessource(Ressources.RessourceID.ProdInitOptionalWithoutMain, false, info.Properties);
												break;
										}
									}
		                        }
							}
		                    else if (item.Action == InstallerAction.PrerequisiteCheck)
		                    {
		                        // TermsAccept - when not failed, we read the InformationMessage from TermsCheck to show an appropriate information
		                        if (Installer.TermsCheck != null && !item.Failed)
		                        {
									string sMsg = "";
									// The too-long terms result shows the invalid-certificate
									// text; other non-failed results use the resolved terms
									// message. An empty message in either case keeps
									// item.ErrorMessage.
									if (item.Result == InstallerError.TermsCheckTooLongMessage)
									{
										sMsg = resources.GetRessource(Ressources.RessourceID.Msg_ErrorInvalidCertificate);
									}
									else
									{
										sMsg = Installer.TermsCheck.ResolveMessage(Installer.BundleProperties);
									}
									strText = (String.IsNullOrEmpty(sMsg)) ? strText : sMsg;
		                        }
								else if (item.Result == InstallerError.TermsCheckTooLongMessage)
								{
									string sMsg = resources.GetRessource(Ressources.RessourceID.Msg_ErrorInvalidCertificate);
									strText = (String.IsNullOrEmpty(sMsg)) ? strText : sMsg;
								}

		                        // A running ASU installation overrides every other prerequisite
		                        // text chosen above.
		                        if (Installer.ASUIsRunning == true)
		                        {
									strText = resources.GetRessource(Ressources.RessourceID.ASURunningWarning);
								}
							}
							break;
					}

					// When no text was found, the enum name of the result is shown so that the
					// entry is never blank.
					if (String.IsNullOrEmpty(strText))
					{
						strText = item.Result.ToString();
                    }
                    // PackageRefMissing texts are computed but never added to the output.
                    if (item.Result != InstallerError.PackageRefMissing)
                    {
						lstErrorMessages.Add(strText);
					}
				}
			}

			// Each message is prefixed with three newlines, so the result starts with blank lines.
			// For example, messages "A" and "B" give NL NL NL A NL NL NL B.
			foreach (string sErrorText in lstErrorMessages)
            {
				strError = strError + Environment.NewLine + Environment.NewLine + Environment.NewLine + sErrorText;
			}
			return (strError);
		}

        /// <summary>
        /// Calls GetErrorText only when the overall result is an error, warning or info; otherwise
        /// it returns an empty string.
        /// </summary>
        public string GetMessageText(Ressources resources)
        {
			string strText = string.Empty;
			if (this.IsError() || this.IsWarning() || this.IsInfo())
			{
				strText = this.GetErrorText(resources);
			}

			return (strText);
		}

		/// <summary>
		/// First part of the language-pack uninstall notice; GetMessageText3 supplies the second
		/// part under the same condition.
		/// </summary>
		public string GetMessageText2(Ressources resources)
		{
			string strText = string.Empty;

			if (this.IsWarningUpdrageWhileOldLangPacks())
            {
                strText = resources.GetRessource(Ressources.RessourceID.ProdUpgdWarningOldLPsUninstall_1);
            }

			return (strText);
		}

		public string GetMessageText3(Ressources resources)
		{
			string strText = string.Empty;

            if (this.IsWarningUpdrageWhileOldLangPacks())
            {
                strText = resources.GetRessource(Ressources.RessourceID.ProdUpgdWarningOldLPsUninstall_2);
            }

            return (strText);
        }

        /// <summary>
        /// Shows the failed-prerequisites text when ShowInfoProductInit finds a blocking start
        /// condition with a message.
        /// </summary>
        public string GetMessageText4(Ressources resources)
        {
			string strText = string.Empty;
			if (this.ShowInfoProductInit())
			{
				strText = resources.GetRessource(Ressources.RessourceID.FailedPrerequisites);
			}
			return (strText);
		}

        /// <summary>
        /// Only when IsRetry holds, the resolved terms message is shown, replaced by the ASU
        /// warning when an ASU installation is running.
        /// </summary>
        public string GetMessageText5(Ressources resources)
        {
            String sTerms = String.Empty;

            if (IsRetry())
            {
                if (Installer.TermsCheck != null)
                {
                    sTerms = Installer.TermsCheck.ResolveMessage(Installer.BundleProperties);
                }

                if (Installer.ASUIsRunning == true)
                {
                    sTerms = resources.GetRessource(Ressources.RessourceID.ASURunningWarning);
                }
            }

            return (sTerms);
        }

		/// <summary>
		/// Builds one row per cached LCID, each with an uninstall icon and tooltip. The LCID is
		/// cast to a resource ID to find a localized language name, and when that lookup is empty
		/// the culture display name is used instead.
		/// </summary>
		public List<TextWithOneIcon> GetLPsLanguageList(Ressources resources)
		{
			MessageSender Method = new MessageSender("ErrorInfo");
			Method.SetContext("GetLPsLanguageList");
			List<TextWithOneIcon> lstStrLangugeText = new List<TextWithOneIcon>();

			if (this.IsWarningUpdrageWhileOldLangPacks())
			{
                Method.RaiseLogMessage(LogMessageSeverity.Status, "Below language pack will be removed from the system during the installation ");
				foreach (Int32 nLcid in m_lstUpgradeWarningLCIDs)
				{
                    Method.RaiseLogMessage(LogMessageSeverity.Status, nLcid.ToString());
					TextWithOneIcon oTextWithIcon = new TextWithOneIcon();

					oTextWithIcon.Txt = resources.GetRessource((Ressources.RessourceID)nLcid);
					if (String.IsNullOrEmpty(oTextWithIcon.Txt))
					{
						oTextWithIcon.Txt += CultureInfo.GetCultureInfo(nLcid).DisplayName;
                    }
					// Ampersands are removed from the text in both cases, whether it came from the
					// resource or from the culture.
					oTextWithIcon.Txt = oTextWithIcon.Txt.Replace("&", "");
					oTextWithIcon.Icon = Resources.ICO_PE_SetupDeinstall.ToBitmap();
					oTextWithIcon.IconToolTip = resources.GetRessource(Ressources.RessourceID.MDialogProdActionUninstall);
					lstStrLangugeText.Add(oTextWithIcon);
				}
			}

			return (lstStrLangugeText);
		}

		/// <summary>
		/// Returns the environment's own list, not a copy, and requires ProductEnvironment to be
		/// non-null.
		/// </summary>
		public List<ProductInfo> GetProductInitList()
		{
			return (Installer.ProductEnvironment.ProductsInfosInitFailed);
		}

		#endregion
	}
}
