/*
 * Selects the copy handler for a copy-and-paste operation from the context's CopyType: each of the
 * four known types has its own handler class, and every handler except DeviceCopyHandler receives
 * the context.
 */
using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.CopyPaste.CopyHandlers
{
    static class CopyHandlerFactory
    {
        public static ICopyHandler CreateCopyHandler(IDccCopyHookContext dccCopyHookContext)
        {
            switch (dccCopyHookContext.CopyType)
            {
                case CopyType.DeviceObjectCopy:
                    {
                        return new DeviceCopyHandler();
                    }
                case CopyType.DriveObjectCopy:
                    {
                        return new DriveObjectCopyHandler(dccCopyHookContext);
                    }
                case CopyType.RootChartCopy:
                    {
                        return new RootChartCopyHandler(dccCopyHookContext);
                    }
                case CopyType.StatementCopy:
                    {
                        return new StatementCopyHandler(dccCopyHookContext);
                    }
            }

            // Reached only for a CopyType value outside the four cases, so callers get an
            // exception instead of a null handler.
            throw new InvalidOperationException("Invalid copy&paste operation");
        }
    }
}
