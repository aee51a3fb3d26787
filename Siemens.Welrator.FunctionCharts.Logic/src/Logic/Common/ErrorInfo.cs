using System;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
  
    /// <summary>
    /// <para>
    /// An object that describes an error with possibly relevant information to recover from that error.
    /// </para>
    /// <para>
    /// The use of this interface is property bound to Error Info. For more information, see the documentation
    /// entries about property settings and 
    /// <see cref="Siemens.Automation.Basics.DataBinding.IErrorInfo"/>
    /// </para>
    /// </summary>
    public class ErrorInfo : IErrorInfo
    {
        private string m_Description;
        private ErrorState m_ErrorState;

        /// <summary>
        /// <para>
        /// Creates an empty error info object without a description.
        /// </para>
        /// </summary>
        public ErrorInfo()
        {
            // ErrorDescription is never null: this constructor sets it to empty, and the setter
            // maps null to empty. ErrorState keeps the default value of its enum.
            this.m_Description = string.Empty;
        }

        /// <summary>
        /// <para>
        /// Creates a new error info object.
        /// </para>
        /// </summary>
        /// <param name="errorDescription">
        /// <para>
        /// The error message string
        /// </para>
        /// </param>
        /// <param name="errorState">
        /// <para>
        /// The severity of the error
        /// </para>
        /// </param>
        public ErrorInfo(string errorDescription, ErrorState errorState)
        {
            // Assigned through the setter, so a null description is stored as an empty string.
            this.ErrorDescription = errorDescription;
            this.ErrorState = errorState;
        }

        /// <summary>
        /// <para>
        /// An error message that contains the description of the problem and the solution if present.
        /// </para>
        /// </summary>
        public string ErrorDescription
        {
            get 
            {
                return this.m_Description;
            }

            set 
            {
                if (value != null)
                {
                    this.m_Description = value;
                }
                else
                {
                    this.m_Description = String.Empty;
                }
            }
        }

        /// <summary>
        /// <para>
        /// The severtity of the error.
        /// </para>
        /// </summary>
        public ErrorState ErrorState
        {
            get { return this.m_ErrorState; }
            set { this.m_ErrorState = value; }
        }
    }
}
