using Siemens.Welrator.ES.ErrorHandling;


namespace Siemens.MC.Drives.Dcc.DccLogic.CopyPaste.CopyHandlers
{
    /// <summary>
    /// Specific handler for copy and paste chart operations.
    /// </summary>
    internal interface ICopyHandler
    {
        /// <summary>
        /// Executes the concrete copy and paste actions. Depending on the entity the right handler is created and only its corresponding methods triggered.
        /// </summary>
        /// <returns>
        /// IEsResult which is null on success, otherwise DCC target system pane is loaded without it.
        /// </returns>
        IEsResult DoCopy();


        /// <summary>
        /// Updates the progress window.
        /// </summary>
        void UpdateProgress();
    }
}
