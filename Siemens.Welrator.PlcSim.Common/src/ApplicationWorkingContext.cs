using Siemens.Automation.Basics;
using Unity;

namespace Siemens.Welrator.PlcSim.Common
{
    public class ApplicationWorkingContext
    {
        /// <remarks>
        /// Don't use, temporary until a better solution is found that delivers the required information
        /// </remarks>
        public IWorkingContext Context { get; private set; }

        public ApplicationWorkingContext()
        {
            UnitySingletonExtension.RegisterSingleton(this);
        }

        /// <summary>
        /// Each call overwrites the previous context; passing null clears it.
        /// </summary>
        public void SetContext(IWorkingContext workingContext)
        {
            Context = workingContext;
        }
    }
}
