/*
 * Base for DCC result types. Subclasses supply the code, code name, OK state and service id, and
 * may set flags, message parameters and a location navigator. Feedback is built from the service
 * id, the code name and those parameters.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.ErrorHandling;
using System;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public abstract class DccEsResultBase : IEsResult, IResultFeedback
    {
        public abstract int Code
        {
            get;
        }


        public abstract string CodeName
        {
            get;
        }


        public abstract bool IsOK
        {
            get;
        }

        public ResultFlags Flags { get; protected set; }

        public abstract string ServiceId
        {
            get;
        }

        protected object[] Parameters { get; set; }

        protected ILocationNavigator LocationNavigator { get; set; }

        public string[] GetParametersAsString()
        {
            // Parameters must be set and must hold no null elements, because ToString is called on
            // each element.
            return Parameters.Select(obj => obj.ToString()).ToArray();
        }

        public FeedbackInfo GetFeedbackInfo(IWorkingContext workingContext)
        {
            return new FeedbackInfo(ServiceId, CodeName, new MessageCellParameters(LocationNavigator, Parameters));
        }


        public static FeedbackInfo GetFeedbackInfo(IWorkingContext workingContext, IEsResult result)
        {
            if (result == null)
            {
                throw new ArgumentOutOfRangeException("result");
            }

            var resultFeedback = result as IResultFeedback;
            // Without a working context, or when the result cannot build its own feedback, the
            // message id is the numeric code as text; for example, code 42 gives "42".
            if (workingContext == null || resultFeedback == null)
            {
                return new FeedbackInfo(result.ServiceId, result.Code.ToString());
            }

            return resultFeedback.GetFeedbackInfo(workingContext);
        }
    }
}
