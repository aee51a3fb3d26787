/*
 * Pairs a created domain object with the IEsResult of its creation. ServiceId, Code, IsOK and
 * Flags are forwarded to that result, and feedback is built through EsResultHelper. The object is
 * stored as given, whether or not the result is OK.
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Common {
    public sealed class CreationResult : ICreationResult {
        private readonly IDomainObject m_Object;
        private readonly IEsResult m_Result;

        /// <summary>
        /// result must not be null, because every IEsResult member and GetFeedbackInfo read from
        /// it.
        /// </summary>
        public CreationResult(IDomainObject obj, IEsResult result) {
            m_Object = obj;
            m_Result = result;
        }

        public override string ToString() {
            return string.Format("{0}({1}, {2})", GetType().Name, m_Object, m_Result);
        }

        #region ICreationResult Members
        public IDomainObject Object {
            get { return m_Object; }
        }
        #endregion

        #region IEsResult Members
        public string ServiceId {
            get { return m_Result.ServiceId; }
        }

        public int Code {
            get { return m_Result.Code; }
        }

        public bool IsOK {
            get { return m_Result.IsOK; }
        }

        public ResultFlags Flags {
            get { return m_Result.Flags; }
        }
        #endregion

        #region IResultFeedback Members
        public FeedbackInfo GetFeedbackInfo(IWorkingContext workingContext) {
            return EsResultHelper.GetFeedbackInfo(workingContext, m_Result);
        }
        #endregion
    }
}
