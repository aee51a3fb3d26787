/*
 * Wraps the progress service for one operation. Init must run first to fetch the service and store
 * the begin and update parameters. Begin then opens the progress, Update advances it and Dispose
 * closes it. Calling Update before Begin throws, because progress is still null.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.ProgressService;

namespace Siemens.Welrator.PlcSim.Common.UI
{
    public class ProgressWindow : IDisposable
    {
        private IProgressService progServAccess;
        private BeginProgressParameters beginParams;
        private IProgress progress;
        private UpdateParameters updParams;

        public void Init(IWorkingContext wc, MultilingualText caption, MultilingualText text = null, 
            MultilingualText detailedText = null, ProgressType type = ProgressType.PT_Infinite, 
            int steps = 1, bool doCancel = false)
        {
            progServAccess = ProgressServiceAccess.GetFromWorkingContext(wc);

            beginParams = new BeginProgressParameters
            {
                Caption = caption, 
                Text = text,
                DetailedText = detailedText,
                Cancelable = doCancel,
                Steps = steps,
                ProgressType = type
            };

            InitUpdateParams();
        }

        private void InitUpdateParams()
        {
            // Update parameters start with the begin text and detailed text, so updates keep them
            // unless replaced.
            updParams = new UpdateParameters();

            updParams.Text = beginParams.Text;
            updParams.DetailedText = beginParams.DetailedText;
        }

        public void Begin()
        {
            progress = progServAccess.BeginProgress(beginParams);
        }
        

        public void Update(MultilingualText detailedText = null, params object[] formatParams)
        {
            // Only finite progress counts steps, one per call.
            if (IsFinite())
                updParams.Step = updParams.Step + 1;
            
            // A new detailed text replaces the stored one and stays for later updates.
            if(detailedText != null)
                updParams.DetailedText = detailedText;
                    
            progress.Update(updParams);
        }

        private bool IsFinite()
        {
            return beginParams.ProgressType == ProgressType.PT_Finite;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Does nothing when Begin was never called.
            progress?.Dispose();
        }
    }
}
