/*
 * Lets code reach working-context services and the command processor's transactions directly from
 * a core object.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.PlcSim.Common
{
    public static class ICoreObjectExtension
    {
        public static T GetDlc<T>(this ICoreObject co, string id = null)
        {
            // The object must implement IWorkingContextProvider, otherwise the cast throws
            // InvalidCastException; the id rules are those of IDlcManagerExtension.Get.
            return ((IWorkingContextProvider) co).WorkingContext.GetDlc<T>(id);
        }

        /// <summary>
        /// Passes every argument on unchanged; by default undo is supported and the command id is a
        /// single space.
        /// </summary>
        public static void InTransaction( this ICoreObject co, Action act, TargetUndoBehavior undoBehavior = TargetUndoBehavior.SupportsUndo, List<IPropertyContainer> obj = null, NameObjectCollection arg = null, string id = " ", Func<ICommand, MultiLanguageString> undoText = null)
        {
            co.GetDlc<ICommandProcessor>().InTransaction( act, undoBehavior, obj, arg, id, undoText);
        }
    }
}
