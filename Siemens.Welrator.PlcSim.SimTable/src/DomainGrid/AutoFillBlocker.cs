/*
 * Auto fill handler that refuses every fill: IsAutoFillAllowed always returns false, so the grid
 * has no fill to apply, and FillAttributes does nothing anyway.
 */
using System.Collections.Generic;
using Siemens.Automation.DomainServices;

namespace Siemens.Welrator.PlcSim.SimTable.DomainGrid
{
    class AutoFillBlocker: IDomainGridObjectAutoFill
    {
        public void FillAttributes(IDomainGridObject sourceForAttributeValues, int repetitionCount, IList<string> attributeIds)
        {
        }

        public bool IsAutoFillAllowed(IList<IDomainGridObject> sourceObjects, IList<IDomainGridObject> targetObjects, IList<string> attributeIds, int rowCountMarginGrid, bool insertMode)
        {
            return false;
        }
    }
}
