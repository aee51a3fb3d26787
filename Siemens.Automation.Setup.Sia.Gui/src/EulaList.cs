/*
 * Loads the license entries of the LICENSEFILE section of a SiaIni into EulaItem objects keyed by
 * the text before '=', keeping only lines whose first four characters equal the current language
 * ID. The dictionary is filled once; AdjustDictToNewLanguage later swaps in the entries for
 * another language and carries the acceptance flags over. AdjustDictToNewLanguage does nothing
 * until FillEulaListDictionary has run. The shared state is the dictionary, the filled flag and
 * the language ID of its contents.
 */
using System.Collections.Generic;

using Siemens.Automation.Setup.Sia.Engine.Param;

namespace Siemens.Automation.Setup.Sia.Gui
{
	internal class EulaList
	{
		/// <summary>
		/// Keys are the full text before '=', so they include the leading language ID.
		/// </summary>
		private Dictionary<string, EulaItem> m_dctEulaList;
		private bool m_bDictionaryFilled;
		/// <summary>
		/// Language of the current contents; AdjustDictToNewLanguage uses it to find the old lines
		/// whose acceptance it keeps.
		/// </summary>
		private int m_nCurrLanguageID;

        /// <summary>
        /// Does nothing once filled, so calls with another language are ignored; switching
        /// languages goes through AdjustDictToNewLanguage.
        /// </summary>
        public void FillEulaListDictionary(SiaIni SiaIniInstance, int nCurrLanguageID)
		{
			if (m_bDictionaryFilled)
			{
				return;
			}

			// create new dictionary
			m_dctEulaList = new Dictionary<string, EulaItem>();

			// now get the relevant section
			List<string> EulaListInSiaIniString = SiaIniInstance.ReadSection("LICENSEFILE");

			// and fill dictionary
			foreach (string strKey in EulaListInSiaIniString)
			{
				// Each line must have at least four characters. For example, language 1031 keeps
				// lines starting "1031", and "1031A=p.rtf;T;1;1" gives key "1031A", path "p.rtf",
				// title "T", mode 1 and an external flag of true.
				if (strKey.Substring(0, 4) == nCurrLanguageID.ToString())
				{
					int startPos = 0;
					int endPos = strKey.IndexOf('=');
					string strProduct = strKey.Substring(startPos, endPos - startPos);
					startPos = endPos + 1;
					endPos = strKey.IndexOf(';', startPos);
					string strFullPathToRtfFile = strKey.Substring(startPos, endPos - startPos);
					startPos = endPos + 1;
					endPos = strKey.IndexOf(';', startPos);
					string strEulaTitle = strKey.Substring(startPos, endPos - startPos);
					EulaAcceptMode eAcceptModeValue = EulaAcceptMode.NoAcceptReq;
				    bool bExtFlag = false;
					startPos = endPos + 1;
					endPos = strKey.IndexOf(';', startPos);
					// With no semicolon after the mode, the older format applies and only the
					// first character is read, so "1031A=p.rtf;T;2" gives mode 2 and an external
					// flag of false.
					if (endPos == -1)												// old entry line, only flag
					{
						string strMode = strKey.Substring(startPos, 1);
                        eAcceptModeValue = (EulaAcceptMode) int.Parse(strMode);
						bExtFlag = false;
					}
					else                                                            // new entry line, accept flag + ext. display flag
					{
						string strMode = strKey.Substring(startPos, endPos - startPos);
                        eAcceptModeValue = (EulaAcceptMode) int.Parse(strMode);
                        startPos = endPos + 1;
						// Only the first character after the mode is checked, and only "1" turns
						// on external display.
						string strExtFlag = strKey.Substring(startPos, 1);
						if(strExtFlag.Equals("1"))
						{
						    bExtFlag = true;
						}
					}
					EulaItem oEulaItem = new EulaItem(strFullPathToRtfFile, strEulaTitle, eAcceptModeValue, bExtFlag);
					// A duplicate key in the section makes Add throw.
					m_dctEulaList.Add(strProduct, oEulaItem);
				}
			}
			m_bDictionaryFilled = true;
			m_nCurrLanguageID = nCurrLanguageID;
		}

        /// <summary>
        /// Collects acceptance flags of the old-language lines and new EulaItems of the
        /// new-language lines, each in section order, then pairs them by index. The two languages
        /// must list the same number of products in the same order.
        /// </summary>
        public void AdjustDictToNewLanguage(SiaIni SiaIniInstance, int nNewLanguageID)
		{
			if (!m_bDictionaryFilled)
			{
				return;
			}

			// first save the acceptance status with the product keys
			List<string> lstProduct = new List<string>();
			List<string> lstProductNew = new List<string>();
			List<EulaItem> lstEula = new List<EulaItem>();
			List<bool> lstAccept = new List<bool>();

			List<string> EulaListInSiaIniString = SiaIniInstance.ReadSection("LICENSEFILE");

			foreach (string strKey in EulaListInSiaIniString)
			{
				if (strKey.Substring(0, 4) == m_nCurrLanguageID.ToString())
				{
					int startPos = 0;
					int endPos = strKey.IndexOf('=');
					string strProduct = strKey.Substring(startPos, endPos - startPos);
					lstProduct.Add(strProduct);
					// The product must already be in the dictionary, which holds because it was
					// filled from the same section and language.
					lstAccept.Add(m_dctEulaList[strProduct].Accepted());
				}
				if (strKey.Substring(0, 4) == nNewLanguageID.ToString())
				{
					int startPos = 0;
					int endPos = strKey.IndexOf('=');
					string strProduct = strKey.Substring(startPos, endPos - startPos);
					lstProductNew.Add(strProduct);
					startPos = endPos + 1;
					endPos = strKey.IndexOf(';', startPos);
					string strFullPathToRtfFile = strKey.Substring(startPos, endPos - startPos);
					startPos = endPos + 1;
					endPos = strKey.IndexOf(';', startPos);
					string strEulaTitle = strKey.Substring(startPos, endPos - startPos);
					EulaAcceptMode eAcceptModeValue = EulaAcceptMode.NoAcceptReq;
					bool bExtFlag = false;
					startPos = endPos + 1;
					endPos = strKey.IndexOf(';', startPos);
					if (endPos == -1)                                               // old entry line, only flag
					{
						string strMode = strKey.Substring(startPos, 1);
                        eAcceptModeValue = (EulaAcceptMode)int.Parse(strMode);
						bExtFlag = false;
					}
					else                                                            // new entry line, accept flag + ext. display flag
					{
						string strMode = strKey.Substring(startPos, endPos - startPos);
						eAcceptModeValue = (EulaAcceptMode)int.Parse(strMode);
						startPos = endPos + 1;
						string strExtFlag = strKey.Substring(startPos, 1);
						if (strExtFlag.Equals("1"))
						{
							bExtFlag = true;
						}
					}
					EulaItem oEulaItem = new EulaItem(strFullPathToRtfFile, strEulaTitle, eAcceptModeValue, bExtFlag);
					lstEula.Add(oEulaItem);
				}
			}

			// fill again
			for (int i = 0; i < m_dctEulaList.Count; i++)
			{
				if (lstAccept[i])
				{
					lstEula[i].Accept();
				}
			}
			m_dctEulaList.Clear();
			for (int i = 0; i < lstProductNew.Count; i++)
			{
				m_dctEulaList.Add(lstProductNew[i], lstEula[i]);
			}
			m_bDictionaryFilled = true;
			m_nCurrLanguageID = nNewLanguageID;
		}

		public Dictionary<string, EulaItem> GetDictionary()
		{
			return m_dctEulaList;
		}

		public int GetCurrLanguage()
		{
			return m_nCurrLanguageID;
		}
	}
}
