using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using System.Linq;
using System.Text;
using ResultCode = Siemens.Welrator.FunctionCharts.Logic.Interfaces.ResultCode;


namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>
    /// <para>
    /// Service return value without a return value.
    /// </para>
    /// <para>
    /// Many GV services do not return a value, but the result code still provides information about the success of an operation.
    /// In addition, members of this type contain additional diagnostic information about the source of an error (Location).
    /// EsResult is an immutable object. Therefore, the construction and changes need to occur in one step.
    /// </para>
    /// <para>
    /// For more information, see the description of the error handling mechanism of GV.
    /// </para>
    /// <para>
    /// For more information, see the documentation entry "Result (Enum)".
    /// </para>
    /// </summary>
    internal class EsResult : IEsResult, IResultFeedback
    {
        /// <summary>
        /// <para>
        /// The first error code.
        /// </para>
        /// </summary>
        /// <returns>
        /// <para>
        /// Always 1000.
        /// </para>
        /// </returns>
        public const int FirstErrorCode = 1000;

        /// <summary>
        /// Code and parameters are fixed at construction. Parameters stays null when the result is
        /// built without parameters.
        /// </summary>
        private readonly ResultCode m_Code;
        private readonly object[] m_Parameters;
        private ILocationNavigator m_LocationNavigator;

        /// <summary>
        /// Shared instances. The static properties below always return these same objects.
        /// </summary>
        private static readonly EsResult s_OK = new EsResult(ResultCode.OK);
        private static readonly EsResult s_NoValue = new EsResult(ResultCode.ElementHasNoValue);
        private static readonly EsResult s_ReadOnly = new EsResult(ResultCode.ElementIsReadOnly);
        private static readonly EsResult s_NotSupported = new EsResult(ResultCode.OperationNotSupported);


        /// <summary>
        /// <para>
        /// Returns a constant object that is an IEsResult object that contains the OK feedback result.
        /// </para>
        /// </summary>
        /// <returns>
        /// <para>
        /// An IEsResult object that contains the OK feedback result.
        /// </para>
        /// </returns>
        public static EsResult OK
        {
            get { return s_OK; }
        }

        /// <summary>
        /// <para>
        /// Returns a constant object that is an IEsResult object that contains the ElementHasNoValue feedback result.
        /// </para>
        /// </summary>
        /// <returns>
        /// <para>
        /// An IEsResult object that contains the ElementHasNoValue feedback result.
        /// </para>
        /// </returns>
        public static IEsResult ElementHasNoValue
        {
            get { return s_NoValue; }
        }

        /// <summary>
        /// <para>
        /// Returns a constant object that is an IEsResult object that contains the ElementIsReadOnly feedback result.
        /// </para>
        /// </summary>
        /// <returns>
        /// <para>
        /// An IEsResult object that contains the ElementIsReadOnly feedback result.
        /// </para>
        /// </returns>
        public static IEsResult ElementIsReadOnly
        {
            get { return s_ReadOnly; }
        }

        /// <summary>
        /// <para>
        /// Returns a constant object that is an IEsResult object that contains the OperationNotSupported feedback result.
        /// </para>
        /// </summary>
        /// <returns>
        /// <para>
        /// An IEsResult object that contains the OperationNotSupported feedback result.
        /// </para>
        /// </returns>
        public static IEsResult OperationNotSupported
        {
            get { return s_NotSupported; }
        }

        /// <summary>
        /// <para>
        /// Gets or sets the ILocationNavigator object that is assigned to the EsResult object.
        /// This information is useful for feedback in a GUI context.
        /// The location information of the result object helps to display detailed feedback information.
        /// </para>
        /// </summary>
        public ILocationNavigator LocationNavigator
        {
            get
            {
                return m_LocationNavigator;
            }
            set
            {
                m_LocationNavigator = value;
            }
        }

        /// <summary>
        /// <para>
        /// Gets the array containing any number of parameters that is assigned to the message
        /// is printed by the error message. This information helps to create more detailed error messages. 
        /// All parameters ideally are ObjectNames because these objects are localized.
        /// </para>
        /// </summary>
        public object[] Parameters
        {
            get
            {
                return m_Parameters;
            }
        }

        /// <summary>
        /// <para>
        /// Initializes an object of type EsResult.
        /// </para>
        /// </summary>
        /// <param name="code">
        /// <para>
        /// The result code from Result.
        /// </para>
        /// </param>
        public EsResult(ResultCode code)
        {
            this.m_Code = code;
        }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the EsResult structure with the specified result code and a set
        /// of elements for the result feedback text.
        /// </para>
        /// </summary>
        /// <param name="code">
        /// <para>
        /// The result code from Result, for example, ResultOK.
        /// </para>	
        /// </param>
        /// <param name="parameters">
        /// <para>
        /// A sequence of elements to be displayed in feedback.
        /// </para>	
        /// </param>
        /// <returns>
        /// <para>
        /// The new instance of EsResult.
        /// </para>
        /// </returns>
        public EsResult(ResultCode code, params object[] parameters) : this(code)
        {
            // A call with only a code binds to the one-argument constructor, so Parameters is null
            // there. When arguments are passed, it holds them in call order.
            this.m_Parameters = parameters;
        }

        /// <summary>
        /// <para>
        /// Converts the object's value variables to a string.
        /// </para>
        /// </summary>
        /// <returns>
        /// <para>
        /// Returns a string representation of the object's type name, Code and Parameters (if any).
        /// </para>
        /// </returns>
        public override string ToString()
        {
            var buf = new StringBuilder(100);
            // Example: code InvalidArgument with parameters "a" and "b" gives
            // "EsResult(InvalidArgument): a, b"; with no parameters the output is only
            // "EsResult(InvalidArgument)". A null parameter appends nothing.
            buf.AppendFormat("{0}({1})", GetType().Name, this.m_Code);
            if (this.m_Parameters != null)
            {
                bool first = true;
                foreach (object p in this.m_Parameters)
                {
                    if (first)
                    {
                        buf.Append(": ");
                        first = false;
                    }
                    else
                    {
                        buf.Append(", ");
                    }

                    buf.Append(p);
                }
            }
            return buf.ToString();
        }

        /// <summary>
        /// <para>
        /// Compares the return objects.
        /// </para>
        /// </summary>
        /// <param name="obj">
        /// <para>
        /// The object for comparison.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// Comparison result as Boolean. True if the objects match.
        /// </para>
        /// </returns>
        public override bool Equals(object obj)
        {
            // Null and empty parameter arrays compare equal, elements compare with their default
            // equality, and LocationNavigator is ignored. Only EsResult and types derived from it
            // can match.
            EsResult other = obj as EsResult;
            return other != null &&
                other.m_Code == this.m_Code &&
                (other.m_Parameters ?? Enumerable.Empty<object>()).SequenceEqual(this.m_Parameters ?? Enumerable.Empty<object>());
        }

        /// <summary>
        /// <para>
        /// Gets the hash code.
        /// </para>
        /// </summary>
        /// <returns>
        /// <para>
        /// The generated hash code.
        /// </para>
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses only the code, so results that are equal under Equals always share a
            // hash code.
            return (int)this.m_Code;
        }

        public static bool HasCode(IEsResult result, ResultCode code)
        {
            // Both the numeric code and the service id must match, so a result from another
            // service with the same number does not count. A null result gives false.
            return result != null &&
                result.Code == (int)code &&
                result.ServiceId == "FunctionCharts";
        }

        public static IEsResult InvalidArgument(string message)
        {
            // The message becomes the single parameter shown in the feedback text.
            return new EsResult(ResultCode.InvalidArgument, message);
        }

        public static IEsResult InvalidArgument(string message, object parameter)
        {
            // Formatted once, here. A placeholder without a matching argument throws
            // FormatException. Example: ("Value {0} too large", 7) stores "Value 7 too large" as
            // the only parameter.
            return new EsResult(ResultCode.InvalidArgument, string.Format(message, parameter));
        }

        /// <summary>
        /// A call with one extra argument binds to the overload above; only two or more arguments
        /// land here.
        /// </summary>
        public static IEsResult InvalidArgument(string message, params object[] parameters)
        {
            return new EsResult(ResultCode.InvalidArgument, string.Format(message, parameters));
        }

     

      

        //////////////////////////////////////////////////////////////////////////
        // IEsResult-Members
        //////////////////////////////////////////////////////////////////////////

     
        /// <summary>
        /// <para>
        /// Defines the service ID.
        /// </para>
        /// </summary>
        /// <returns>
        /// <para>
        /// Always "FunctionCharts".
        /// </para>
        /// </returns>
        public string ServiceId { get { return "FunctionCharts"; } }

        /// <summary>
        /// <para>
        /// Gets the result of a service call from enum ResultCode.
        /// See also the article about the result related enums ResultCode and ResultJust.
        /// </para>
        /// </summary>
        public int Code { get { return (int)this.m_Code; } }

        /// <summary>
        /// <para>
        /// Gets the Boolean value that returns TRUE if the service result is not an error.
        /// </para>
        /// </summary>
        public bool IsOK { get { return this.m_Code < (ResultCode)FirstErrorCode; } }

        /// <summary>The message of this result: the code's name in the FunctionCharts messages, with the result's parameters.</summary>
        public FeedbackInfo GetFeedbackInfo(IWorkingContext workingContext)
        {
            return new FeedbackInfo(ServiceId, m_Code.ToString(), new MessageCellParameters(null, m_Parameters));
        }

        /// <summary>
        /// <para>
        /// Specifies the severity level of a result with respect to continuation of the service and the need to notify the user.
        /// A bit mask determines the severity level. Call IsErrorFatal, IsErrorJust and HasWarning for easier handling.
        /// </para>
        /// </summary>
        public ResultFlags Flags
        {
            get
            {
                // Severity depends only on the code. Example: InvalidArgument gives FatalFlag |
                // JustFlag. Any code not listed gives NoFlag, including other error codes, even
                // though IsOK is false for every code of 1000 and above.
                switch (this.m_Code)
                {
                    case ResultCode.ElementIsReadOnly:
                        return ResultFlags.FatalFlag;

                    case ResultCode.UnexpectedComError:
                        return ResultFlags.THFlag;

                    case ResultCode.ElementHasNoValue:
                    case ResultCode.InvalidArgument:
                    case ResultCode.InconsistentState:
                    case ResultCode.CircularChartInstantiation:
                        return ResultFlags.FatalFlag | ResultFlags.JustFlag;

                    default:
                        return ResultFlags.NoFlag;
                }
            }
        }
    }
}
