namespace Siemens.Automation.Setup.Sia.Gui
{
    /// <summary>
    /// One license agreement with its text path, title, accept mode, display flag and current
    /// acceptance state.
    /// </summary>
    public class EulaItem
    {
		#region Private Members
		/// <summary>Holds the path to the EULA text resource.</summary>
		private string m_strEulaFilePath;

		/// <summary>Holds the name of the EULA for lisense presentation.</summary>
		private string m_strEulaName;

		/// <summary>Holds the accept mode</summary>
		private EulaAcceptMode m_eAcceptModeValue;

		/// <summary>Holds the flag for external sink to display</summary>
		private bool m_bIntExtDisplayFlag;

		/// <summary>Holds the "EULA accepted yes/no" value.</summary>
		private bool m_bAccepted;
		#endregion

		#region Public Methods
		/***************************************************************************/
		/// <summary>
		/// Constructor of the EulaItem class.
		/// </summary>
		/// <param name="strEulaFilePath">The path to the EULA text resource.</param>
		/// <param name="strEulaName">The name of the EULA.</param>
		/// <param name="eAcceptModeValue">Accept mode flag</param>
		/// <param name="bIntExtDisplayFlag">Flag for external or internal output</param>
		public EulaItem(string strEulaFilePath, string strEulaName, EulaAcceptMode eAcceptModeValue, bool bIntExtDisplayFlag)
		{
			m_strEulaFilePath = strEulaFilePath;
			m_strEulaName = strEulaName;
			m_eAcceptModeValue = eAcceptModeValue;
			m_bIntExtDisplayFlag = bIntExtDisplayFlag;
			// Agreements that need no acceptance start out accepted, so they never block the user.
			// All other modes start out denied until Accept is called.
			if(eAcceptModeValue == EulaAcceptMode.NoAcceptReq)
			{
				m_bAccepted = true;
			}
			else
			{
				m_bAccepted = false;
			}
		}
		/***************************************************************************/
		/// <summary>
		/// This function returns the path to the EULA text resource.
		/// </summary>
		/// <returns>The path to the EULA text resource.</returns>
		public string GetEulaFilePath()
		{
			return m_strEulaFilePath;
		}
		/***************************************************************************/
		/// <summary>
		/// This function returns the name of the EULA.
		/// </summary>
		/// <returns>The name of the EULA.</returns>
		public string GetEulaName()
		{
			return m_strEulaName;
		}
		/***************************************************************************/
		/// <summary>
		/// This function returns the accept mode flag of the EULA.
		/// </summary>
		/// <returns>The accept mode flag of the EULA.</returns>
		public EulaAcceptMode GetAcceptMode()
		{
			return m_eAcceptModeValue;
		}
		/***************************************************************************/
		/// <summary>
		/// This function returns the flag if text should be displayed in external editor
		/// </summary>
		/// <returns>The internal/external display flag of the EULA.</returns>
		public bool UseExtEditor()
		{
			return m_bIntExtDisplayFlag;
		}
		/***************************************************************************/
		/// <summary>
		/// This function returns the state "EULA denied, accepted". If no acceptance
		/// is required the state is preset to "accepted", otherwise to "denied".
		/// </summary>
		/// <returns>The "accepted" flag of the EULA.</returns>
		public bool Accepted()
		{
			return m_bAccepted;
		}
		/***************************************************************************/
		/// <summary>
		/// This function sets the "EULA accepted" flag
		/// </summary>
		public void Accept()
		{
			// Accept and Deny change only the acceptance state. The mode set in the constructor
			// stays the same.
			m_bAccepted = true;
		}
		/***************************************************************************/
		/// <summary>
		/// This function resets the "EULA accepted" flag
		/// </summary>
		public void Deny()
		{
			m_bAccepted = false;
		}
        #endregion
    }
}
