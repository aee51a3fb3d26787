// Stand-in for the engineering platform's undo recording (Siemens.Automation.CommonServices.Undo, outside host): the
// changes of one command (with the commands it runs) are one unit of the application's undo manager, undone in reverse;
// what is to happen when the command ends (the model change notifications) waits for its end.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.CommonServices.Undo
{
    public partial class UndoManager
    {
        private const string UndoManagerId = "Siemens.Automation.CommonServices.UndoManager";
        private int m_Depth;
        private readonly List<Action> m_AtCommandEnd = new List<Action>();

        /// <summary>The undo manager of the application, when the platform registers one.</summary>
        public static UndoManager Current
        {
            get
            {
                var dlcManager = Basics.WorkingContext.ApplicationWorkingContextInBusinessLogic?.DlcManager;
                return dlcManager != null && Basics.DlcManager.IsRegistered<IUndoManager>(UndoManagerId) ? dlcManager.Load(UndoManagerId) as UndoManager : null;
            }
        }

        /// <summary>The units of the command or the undo step running now; null when none runs.</summary>
        public UnitGroup OpenGroup { get; private set; }

        public void BeginGroup()
        {
            if (m_Depth++ == 0 && OpenGroup == null)
            {
                OpenGroup = new UnitGroup();
            }
        }

        /// <summary>Runs the action when the command running now (with the commands it runs) ends; at once when none runs.</summary>
        public void AtCommandEnd(Action action)
        {
            if (m_Depth > 0) m_AtCommandEnd.Add(action); else action();
        }

        public void EndGroup()
        {
            if (--m_Depth > 0)
            {
                return;
            }
            var atEnd = m_AtCommandEnd.ToList();
            m_AtCommandEnd.Clear();
            atEnd.ForEach(action => action());
            if (!ModelChangesAllowed)
            {
                return;
            }
            var group = OpenGroup;
            OpenGroup = null;
            if (group != null && group.Count > 0)
            {
                Add(group);
            }
        }

        public sealed class UnitGroup : List<IUndoUnit>, IUndoUnit
        {
            public int LocalSize => this.Sum(unit => unit.LocalSize);
            public int ServerSize => this.Sum(unit => unit.ServerSize);

            public bool Do(IUndoManager undoManager)
            {
                return Enumerable.Reverse(this).ToList().Aggregate(true, (done, unit) => unit.Do(undoManager) && done);
            }
        }
    }
}
