/*
 * Internal set of logical operators: negation, conjunction and disjunction.
 */
using System;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Enum
{
    internal enum OperatorFilterType
    {
        Not,
        And,
        Or
    }
}
