/*
 * Records one assignment's outcome in a step; it adds nothing to BaseStatementResult.
 */
namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.data
{
    using System;
    using System.Runtime.CompilerServices;

    [CLSCompliant(false)]
    public class AssignStatementResult : BaseStatementResult
    {
    }
}
