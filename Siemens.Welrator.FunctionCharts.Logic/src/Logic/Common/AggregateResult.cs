/*
 * Combines IEsResult values into one result whose list holds either only OK results or only error
 * results. Add ignores null and repeated entries. The first error removes the OK entries gathered
 * so far, and any OK result offered after that is dropped. SetSummary installs a result whose
 * ServiceId, Code and Flags take precedence and whose IsOK replaces the aggregate state. Without a
 * summary, Code is 0 or 1000 and Flags are the OR of all listed results' flags.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.Welrator.FunctionCharts.Logic.Common {
    public sealed class AggregateResult : IAggregateResult {
        private bool m_Ok;
        private IEsResult m_Summary;
        private readonly List<IEsResult> m_Results;

        public AggregateResult() {
            m_Ok = true;
            m_Results = new List<IEsResult>();
        }

        public AggregateResult(int capacity) {
            m_Ok = true;
            m_Results = new List<IEsResult>(capacity);
        }

        public override String ToString() {
            return String.Format("AggregateResult(IsOK={0}, Count={1})", m_Ok, m_Results.Count);
        }

        public void Add(IEsResult result) {
            // Duplicates are found through List.Contains, so by the results' own equality; a null
            // result changes nothing.
            if(result != null && !m_Results.Contains(result)) {
                if(result.IsOK) {
                    if(!m_Ok) {
                        return; //Detect transition from error to ok.
                    }
                } else if(m_Ok) {
                    // Example: adding OK a, OK b, then error e leaves only e and IsOK false; a
                    // later OK c is not added.
                    m_Ok = false;
                    //Remove prior ok results from aggregate results as the list represents an error.
                    for(int i = m_Results.Count - 1; i >= 0; i--) {
                        if(m_Results[i].IsOK) {
                            m_Results.RemoveAt(i);
                        }
                    }
                }
                m_Results.Add(result);
            }
        }

        /// <summary>
        /// Sets the 'addmonition' of the aggregate result.
        /// </summary>
        /// <param name="result">The result.</param>
        public void SetSummary(IEsResult result) {
            m_Summary = result;
            // Setting a null summary makes IsOK true again, whatever the listed results are.
            m_Ok = m_Summary == null || m_Summary.IsOK;
        }

        #region IEsResult specific
        public string ServiceId {
            get {
                if(m_Summary == null) {
                    return "FunctionCharts";
                } else {
                    return m_Summary.ServiceId;
                }
            }
        }

        public int Code {
            get {
                if(m_Summary == null) {
                    return (m_Ok ? 0 : 1000);
                } else {
                    return m_Summary.Code;
                }
            }
        }

        public bool IsOK {
            get { return m_Ok; }
        }

        public ResultFlags Flags {
            get {
                if(m_Summary == null) {
                    return CondenseFlags();
                } else {
                    return m_Summary.Flags;
                }
            }
        }

        public FeedbackInfo GetFeedbackInfo(IWorkingContext workingContext) {
            // Feedback comes only from a summary that implements IResultFeedback; otherwise the
            // default FeedbackInfo is returned.
            IResultFeedback fb = m_Summary as IResultFeedback;
            return fb == null ? default(FeedbackInfo) : fb.GetFeedbackInfo(workingContext);
        }
        #endregion


        #region IEnumerable<IEsResult> Members

        public IEnumerator<IEsResult> GetEnumerator() {
            return m_Results.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// ORs the Flags of every listed result, giving 0 for an empty list.
        /// </summary>
        private ResultFlags CondenseFlags() {
            ResultFlags result = 0;
            for(int i = m_Results.Count - 1; i >= 0; i--) {
                result |= m_Results[i].Flags;
            }
            return result;
        }
    }
}
