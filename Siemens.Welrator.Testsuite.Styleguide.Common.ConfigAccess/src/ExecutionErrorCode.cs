/*
 * Lists the outcome codes of a style-guide rule check. The first block numbers each member from 0
 * in order, and the second block adds only alias names that reuse those values, so an alias
 * compares equal to its base member.
 */
using System;

namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    [CLSCompliant(true)]
    public enum ExecutionErrorCode
    {
        /// <summary>
        /// None is 0, the default of an unset field of this type, and Success shares that value.
        /// </summary>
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
        InvalidRule,

        // The results under the names the rule executors (028) give them: what was found on the
        // object that breaks the rule, or Success when nothing does.
        Success = None,
        GreaterThanCondition = LengthGreaterThan,
        LessThanCondition = LengthLessThan,
        ContainsInternalExternalCategory = Contains,
        DoesNotContainInternalExternalText = DoesNotContain,
        Enabled = IsSet,
        NotEnabled = IsNotSet,
        PrefixEqualToCondition = StartsWith,
        NoPrefix = DoesNotStartsWith,
        SuffixEqualToCondition = EndsWith,
        NoSuffix = DoesNotEndsWith,
        UpperCased = IsUpperCased,
        NotUpperCased = IsNotUpperCased,
        CamelCased = IsCamelCased,
        NotCamelCased = IsNotCamelCased,
        PascalCased = IsPascalCased,
        NotPascalCased = IsNotPascalCased,
        RuleCheckerFailedToExecute = InvalidRule,
        /// <summary>
        /// Both failure aliases equal InvalidRule, so the two cannot be told apart by value, and a
        /// switch cannot list them as separate cases.
        /// </summary>
        RuleTypeFailedToExecute = InvalidRule
    }
}
