using System;

namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    /// <summary>
    /// None is 0, so a default value means no error. Members take implicit values, so inserting one
    /// renumbers those after it.
    /// </summary>
    [CLSCompliant(true)]
    public enum ExecutionErrorCode
    {
        None,
        Unspecified,
        LengthGreaterThan,
        LengthLessThan,
        Exists,
        NotExists,
        IsSet,
        IsNotSet,
        Contains,
        DoesNotContain,
        StartsWith,
        EndsWith,
        DoesNotStartsWith,
        DoesNotEndsWith,
        IsUpperCased,
        IsCamelCased,
        IsPascalCased,
        IsNotUpperCased,
        IsNotCamelCased,
        IsNotPascalCased,
        InvalidRule
    }
}
