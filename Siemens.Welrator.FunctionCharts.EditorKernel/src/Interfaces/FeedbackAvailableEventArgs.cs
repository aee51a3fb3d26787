/*
 * Event argument that wraps an EsException and exposes only its message text.
 */
using System;
namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	/// <summary>
	/// Summary description for FeedbackAvailableEventArgs.
	/// </summary>
  public class FeedbackAvailableEventArgs : EventArgs
	{
    private EsException m_Exception;
    
    internal FeedbackAvailableEventArgs(EsException ex) {
      m_Exception = ex;
    }


    /// <summary>
    /// Requires a non-null exception from the constructor, since Message is read directly.
    /// </summary>
    public string GetText() {
      return m_Exception.Message;
    }
  }

}
