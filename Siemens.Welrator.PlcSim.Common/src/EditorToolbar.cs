/*
 * Singleton registry of view blocks whose toolbars redraw together. Registering returns a handle
 * whose disposal removes the block again, and Refresh asks each registered block to update its
 * toolbar.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.FrameApplication.ViewManager;

namespace Siemens.Welrator.PlcSim.Common
{
    public class EditorToolbar
    {
        private readonly List<ViewBlock> Toolbars = new List<ViewBlock>();

        public EditorToolbar()
        {
            this.RegisterSingleton();
        }

        public IDisposable RegisterForRefresh(ViewBlock viewblock)
        {
            Toolbars.Add(viewblock);
            // List.Remove drops only the first matching entry, so a block registered twice needs
            // both handles disposed.
            return new DisposeWrapper(() => { Toolbars.Remove(viewblock); });
        }

        public void Refresh()
        {
            foreach (ViewBlock b in Toolbars)
            {
                b.UpdateToolbar();
            }
        }
    }
}
