/*
 * Contract exposing a settable list of step names held as semantic data.
 */
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Interfaces
{
    public interface ISemanticData
    {
        List<string> StepNameList
        {
            get;
            set;
        }
    }
}
