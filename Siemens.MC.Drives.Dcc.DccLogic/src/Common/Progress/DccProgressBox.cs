/*
 * Wraps a ProgressBox behind IDccProgressFeedback so one caller path can run with or without
 * visible progress. Caption, Interruptible, the progress texts, ShowTime and Type read and write
 * the inner box directly. Show, Close and Update do nothing when Silent is true. Silent is read on
 * each call, so changing it later affects the next call. Dispose releases the inner box whatever
 * Silent is.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.UI.Controls;
using Siemens.MC.Drives.Dcc.Common.Progress;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.Progress
{
    using Tools;

    /// <summary>
    /// Class for changing logic dependencies of progress box
    /// </summary>
    internal sealed class DccProgressBox : IDccProgressFeedback, IDisposable
    {
        public string Caption
        {
            set { m_ProgressBox.Caption = value;}
            get { return m_ProgressBox.Caption; }
        }

        public bool Interruptible
        {
            set { m_ProgressBox.Interruptible = value; }
            get { return m_ProgressBox.Interruptible; }
        }

        public MultiLanguageString MultiLanguageProgressCoreText
        {
            set { m_ProgressBox.MultiLanguageProgressCoreText = value; }
            get { return m_ProgressBox.MultiLanguageProgressCoreText; }
        }

        public MultiLanguageString MultiLanguageProgressText
        {
            set { m_ProgressBox.MultiLanguageProgressText = value; }
            get { return m_ProgressBox.MultiLanguageProgressText; }
        }

        public bool ShowTime
        {
            set { m_ProgressBox.ShowTime = value; }
            get { return m_ProgressBox.ShowTime;}
        }

        /// <summary>
        /// Stored only; this class neither reads it nor passes it to the inner ProgressBox.
        /// </summary>
        public DccProgressBoxType DccProgressBoxType { get; set; }

        public bool Silent { get; set; }

        public ProgressBoxProgressType Type
        {
            set { m_ProgressBox.Type = value; }
            get { return m_ProgressBox.Type; }
        }

        /// <summary>
        /// Created once in the constructor and never replaced, so every forwarding member works on
        /// the same box, even when Silent is true.
        /// </summary>
        private ProgressBox m_ProgressBox { get; }

        /// <summary>
        /// Constructor of DccProgressBox
        /// </summary>
        /// <param name="silent">Interactiveness of progress box</param> 
        public DccProgressBox(bool silent)
        {
            // The box is created even in silent mode, so property setters and Dispose always have
            // a target.
            m_ProgressBox = new ProgressBox();
            Silent = silent;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Close progress box
        /// </summary>
        public void Close()
        {
            // Silent skips the call entirely; property values set earlier still land on the inner
            // box.
            if (Silent)
            {
                return;
            }

            m_ProgressBox.Close();
        }

        /// <summary>
        /// Show progress box
        /// </summary>
        public void Show()
        {
            if (Silent)
            {
                return;
            }

            m_ProgressBox.Show();
        }

        /// <summary>
        /// Updates progress box UI
        /// </summary>
        public void Update()
        {
            if (Silent)
            {
                return;
            }

            m_ProgressBox.Update();
        }

        /// <summary>
        /// Internal dispose
        /// </summary>
        /// <param name="isDisposing">Shows whether it is a disposing action or not</param>
        private void Dispose(bool isDisposing)
        {
            // Dispose passes true; a call with false would skip releasing the box.
            if (isDisposing)
            {
                m_ProgressBox.Dispose();
            }
        }
    }
}
