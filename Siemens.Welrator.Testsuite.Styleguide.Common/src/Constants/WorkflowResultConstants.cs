/*
 * String constants naming eight workflow result fields: execution status, target path and name,
 * member id, property, error code, error data and result data.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Common.Constants
{
    public class WorkflowResultConstants
    {
        public const string ExecutionStatus = "ExecutionStatus";
        public const string TargetPath = "TargetPath";
        public const string TargetName = "TargetName";
        public const string MemberId = "MemberId";
        public const string Property = "Property";
        public const string ErrorCode = "ErrorCode";
        public const string ErrorData = "ErrorData";
        public const string ResultData = "ResultData";
    }
}
