using System;

using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Kapselt einen Fortschrittsindikator.
    /// </summary>
    internal sealed class Progress
    {
        private readonly IProgressService m_ProgressService;
        private readonly MultilingualText m_Caption;
        private readonly MultilingualText m_Text;

        /// <summary>
        /// enabled wird von der UI aus eingeschaltet. 
        /// Ist false, wird kein Fortschritt angezeigt. 
        /// </summary>
        public Progress(bool enabled, IWorkingContext workingContext, MultilingualText caption, MultilingualText text)
        {
            // When disabled the service stays null, and every Cascade, phase and Action returned
            // does nothing.
            if (enabled)
            {
                m_ProgressService = ProgressServiceAccess.GetFromWorkingContext(workingContext);
                m_Caption = caption;
                m_Text = text;
            }
        }

        /// <summary>
        ///  Ist m_ProgressService != null, wird der Fortschritt angezeigt. 
        /// </summary>
        public bool Enabled => m_ProgressService != null;

        /// <summary>
        /// Leitet einen neuen Progress ein, der sich über mehrere Phasen mischen lässt. 
        /// </summary>
        /// <returns>Cascade, über die weitere Phasen hinzugefügt werden => es müssen bloß die Prozentzahlen von 100% aufsummierbar sein </returns>
        public Cascade BeginCascade()
        {
            // A null ICascadedProgress is wrapped as is; Cascade checks it on each call.
            ICascadedProgress c = m_ProgressService?.BeginCascadedProgress(new BeginCascadedProgressParameters { Caption = m_Caption });
            return new Cascade(c, m_Text);
        }

        /// <summary>
        /// Erstellt einen neuen Progress mit der gegebenen Anzahl Schritte. 
        /// </summary>
        /// <returns>Action, über die der Fortschritt erhöht wird.</returns>
        public Action BeginAction(int steps)
        {
            IProgress p = m_ProgressService?.BeginProgress(new BeginProgressParameters { Steps = steps, Caption = m_Caption });
            return new Action(p, m_Text);
        }

        public struct Cascade : IDisposable
        {
            private readonly ICascadedProgress m_CascadedProgress;
            private readonly MultilingualText m_Text;

            public Cascade(ICascadedProgress cascadedProgress, MultilingualText text)
            {
                m_CascadedProgress = cascadedProgress;
                m_Text = text;
            }

            public void Dispose()
            {
                m_CascadedProgress?.Dispose();
            }

            /// <summary>
            /// Fängt eine neue Phase des Progressbars an => Progress wird in 100% tig Phasen eingeteilt. Jede Phase wird in % angegeben                                                  
            /// </summary>
            public IDisposable ExecutePhase(int percent, MultilingualText detailedText = null)
            {
                // Returns null when disabled; disposing it by using is still valid, since using
                // skips null.
                return m_CascadedProgress?.ExecutePhase(new ProgressPhase { Percent = percent, Text = m_Text, DetailedText = detailedText });
            }

        }
        /// <summary>
        /// Mutable struct. A copy keeps its own counter, so advance one variable only.
        /// </summary>
        public struct Action : IDisposable
        {
            private readonly IProgress m_Progress;
            private readonly MultilingualText m_Text;
            private int m_Count;

            public Action(IProgress progress, MultilingualText text)
            {
                m_Progress = progress;
                m_Count = 0;
                m_Text = text;
            }

            /// <summary>
            /// Inkrementiert den Progress um die angegebene Anzahl Schritte.
            /// </summary>
            /// <param name="steps">Integer, um den der Schritt erhöht werden soll.</param>
            public void Advance(int steps)
            {
                // Update receives the running total: Advance(2) then Advance(3) reports step 5,
                // which should not exceed the steps given to BeginAction.
                m_Count += steps;
                m_Progress?.Update(new UpdateParameters { Step = m_Count, Text = m_Text });
            }

            public void Dispose()
            {
                m_Progress?.Dispose();
            }

        }
    }
}
