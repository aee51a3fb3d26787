/*
 * Clear runs an empty action in a transaction marked TargetUndoBehavior.None on the project root's
 * core object, then refreshes the application toolbar.
 */
using System;
using JetBrains.Annotations;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.PlcSim.Common
{
    [UsedImplicitly]
    public class UndoStack
    {
        private readonly CurrentProject Project;
        private readonly ApplicationToolbar Toolbar;

        public UndoStack(CurrentProject project, ApplicationToolbar toolbar)
        {
            UnitySingletonExtension.RegisterSingleton(this);
            Project = project;
            Toolbar = toolbar;
        }

        public void Clear()
        {
            ICoreAttributes rootAttributes = Project.RootObject.GetAttributes<ICoreAttributes>();
            // If the root yields no ICoreAttributes, the transaction is skipped but the toolbar is
            // still refreshed. The cast fixes the lambda's delegate type.
            rootAttributes?.CoreObject.InTransaction(
                (Action) (() => {}),
                TargetUndoBehavior.None);
            Toolbar.Refresh();
        }
    }
}
