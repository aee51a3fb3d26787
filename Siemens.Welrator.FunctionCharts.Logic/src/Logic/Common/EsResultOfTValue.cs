using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using ResultCode = Siemens.Welrator.FunctionCharts.Logic.Interfaces.ResultCode;


namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>
    /// <para>
    /// A report object for service calls that executed successfully. This object contains result
    /// and value of the report. To make IEsResult::IsOK() method work, the object implements the IEsResult interface.
    /// </para>
    /// <para>
    /// Note: EsResult is an immutable object. Therefore, the construction and changes need to
    /// occur in one step.
    /// </para>
    /// <para>
    /// For more information, see the description of the error handling mechanism of GV.
    /// </para>
    /// </summary>
    /// <typeparam name="TValue">
    /// The reported value.
    /// </typeparam>
    /// <seealso cref="IEsResult"/>
    internal class EsResult<TValue> : IEsResult<TValue>, IResultFeedback
    {
        private readonly TValue m_Value;
        /// <summary>
        /// All IEsResult members delegate to this inner result. The value takes no part in Code,
        /// IsOK, Flags or feedback.
        /// </summary>
        private readonly IEsResult m_Result;

        /// <summary>
        /// <para>
        /// Initializes a new instance of the EsResult structure with the specified values for value
        /// and result.
        /// </para>
        /// </summary>
        /// <param name="value">
        /// <para>
        /// A 'TValue' that indicates the value to be reported from the service.
        /// </para>	
        /// </param>
        /// <param name="result">
        /// <para>
        /// An IEsResult that describes the success of the service call.
        /// </para>	
        /// </param>
        public EsResult(TValue value, IEsResult result)
        {
            this.m_Value = value;
            this.m_Result = result;
        }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the EsResult class with the specified value for value. The result code is set to OK.
        /// </para>
        /// </summary>
        /// <param name="value">
        /// <para>
        /// A 'TValue' that indicates the value to be reported from the service.
        /// </para>	
        /// </param>
        public EsResult(TValue value)
        {
            this.m_Value = value;
            // Uses the shared OK instance, so no new result object is created.
            this.m_Result = EsResult.OK;
        }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the EsResult class with the specified result code and a default value.
        /// </para>
        /// </summary>
        /// <param name="code">
        /// <para>
        /// Initializes with a code.
        /// </para>	
        /// </param>
        public EsResult(ResultCode code)
        {
            // The value stays at default(TValue): null for reference types and zero for numbers.
            this.m_Result = new EsResult(code);
        }

        /// <summary>
        /// <para>
        /// Prints the value of the error message Value and Result.
        /// </para>
        /// </summary>
        /// <returns>
        /// <para>
        /// String, which contains the value of the error message Value and Result.
        /// </para>
        /// </returns>
        public override string ToString()
        {
            // GetType().Name of a generic type carries its arity. For example, an int value 42
            // with the OK result reads "EsResult`1(42, EsResult(OK))".
            return string.Format("{0}({1}, {2})", GetType().Name, this.m_Value, this.m_Result);
        }

        /// <summary>
        /// <para>
        /// Compares the return objects.
        /// </para>
        /// </summary>
        /// <param name="obj">
        /// <para>
        /// The object to compare.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// Returns a Boolean value that indicates if the objects are equal.
        /// </para>
        /// </returns>
        public override bool Equals(object obj)
        {
            var other = obj as EsResult<TValue>;
            // Only the same closed type matches, so an EsResult<int> never equals an
            // EsResult<long>. The results compare with their own Equals and the values with
            // object.Equals, so two null values match.
            return other != null &&
                other.m_Result.Equals(this.m_Result) &&
                object.Equals(other.m_Value, this.m_Value);
        }

        /// <summary>
        /// <para>
        /// Gets the hash code.
        /// </para>
        /// </summary>
        /// <returns>
        /// <para>
        /// The hash code.
        /// </para>
        /// </returns>
        public override int GetHashCode()
        {
            // The hash comes from the inner result only. Equal objects have equal results, so the
            // hash stays consistent with Equals.
            return this.m_Result.GetHashCode();
        }


        //////////////////////////////////////////////////////////////////////////
        // IEsResult
        //////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// <para>
        /// Gets the value that the service reports.
        /// </para>
        /// </summary>
        public TValue ReturnValue { get { return this.m_Value; } }

        /// <summary>
        /// <para>
        /// Gets the service ID.
        /// </para>
        /// </summary>
        public string ServiceId { get { return this.m_Result.ServiceId; } }

        /// <summary>
        /// <para>
        /// Gets the result of a service call from enum ResultCode.
        /// See also the article about the result related enums enum ResultCode and enum ResultJust.
        /// </para>
        /// </summary>
        public int Code { get { return this.m_Result.Code; } }

        /// <summary>
        /// <para>
        /// Gets the Boolean value that returns TRUE if the service result is not an error.
        /// </para>
        /// </summary>
        public bool IsOK { get { return this.m_Result.IsOK; } }

        /// <summary>
        /// <para>
        /// Specifies the severity level of a result with respect to continuation of the service and the need to notify the user.
        /// A bit mask determines the severity level. Call IsErrorFatal, IsErrorJust, and HasWarning for easier handling.
        /// </para>
        /// </summary>
        public ResultFlags Flags { get { return this.m_Result.Flags; } }

        /// <summary>
        /// <para>
        /// If a service has and reports results at this method. The method has a
        /// workingContext as well as the service call that has reports using GetFeedbackInfo.
        /// However, you need not call this method manually, because it acts as a
        /// callback procedure of the ES "Wrapping" infrastructure.
        /// </para>
        /// </summary>
        /// <param name="workingContext">
        /// <para>
        /// Reference to a working context.
        /// </para>	
        /// </param>
        /// <returns>
        /// <para>
        /// Report object.
        /// </para>
        /// </returns>
        public FeedbackInfo GetFeedbackInfo(IWorkingContext workingContext)
        {
            // Feedback comes from the inner result alone; the wrapped value is not reported.
            return EsResultHelper.GetFeedbackInfo(workingContext, this.m_Result);
        }

    }
}
