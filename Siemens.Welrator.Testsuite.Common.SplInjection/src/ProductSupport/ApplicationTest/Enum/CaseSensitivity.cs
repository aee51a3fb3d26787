/*
 * Names case handling; CaseInsensitive shares Insensitive's value, so both compare equal.
 */
using System;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Enum
{
    public enum CaseSensitivity
    {
        Sensitive,
        Insensitive,
        CaseInsensitive = Insensitive
    }
}
