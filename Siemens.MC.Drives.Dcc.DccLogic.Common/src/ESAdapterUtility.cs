/*
 * Finds the boundary component factory for a core object by asking each factory registered in the
 * working context's DLC resolver whether it is responsible.
 */
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter
{
    /// <summary>
    /// This utility provides basic functions for all other tasks in the ESAdapter module.
    /// </summary>
    public static class ESAdapterUtility
    {
        public static IBoundaryComponentFactory LoadResponsibleBoundaryComponentFactoryDlc(IWorkingContext workingContext, ICoreObject forCoreObject)
        {
            ArgumentForSQ.VerifyNotNull(workingContext, "workingContext");

            // The first responsible factory in resolver order wins; when no factory claims the
            // object, the result is null.
            IBoundaryComponentFactory boundaryComponentFactory = workingContext.DlcResolver.GetAll<IBoundaryComponentFactory>().FirstOrDefault(factory => factory.IsResponsible(forCoreObject));

            return boundaryComponentFactory;
        }
    }
}
