/*
 * Holds the working context for UI work. A context whose IsViewContext is false is rejected with
 * ArgumentException, and a null context throws NullReferenceException at that check.
 */
using System;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.PlcSim.Common
{
    public class UiContext
    {
        public IWorkingContext Context { get; }

        public UiContext(IWorkingContext context)
        {
            UnitySingletonExtension.RegisterSingleton(this);
            if (!context.IsViewContext)
            {
                throw new ArgumentException(@"Must be a view context.", nameof(context));
            }

            Context = context;
        }
    }
}
