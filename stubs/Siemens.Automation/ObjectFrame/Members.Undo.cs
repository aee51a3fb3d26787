// Stand-in for the engineering platform's object frame (Siemens.Automation.ObjectFrame, outside host): while a command
// runs, a new object and an attribute change are units of the platform's undo manager (a deletion always is): undone,
// the new object is deleted and the attribute gets its old value. An object's attributes set by the command that made
// it go with it. A link slot a command changes in a fixed-index relation (the micro-object store's hosts, which a host's
// links to other hosts go through) is a unit too: undone, the slot holds its link again.
using UndoManager = Siemens.Automation.CommonServices.Undo.UndoManager;

namespace Siemens.Automation.ObjectFrame
{
    public partial class CoreObject
    {
        private object m_CreatedIn;

        internal void RecordCreation()
        {
            var undo = UndoManager.Current;
            if (undo?.OpenGroup != null)
            {
                m_CreatedIn = undo.OpenGroup;
                undo.Add(new UndoUnit(manager => Delete()));
            }
        }

        private void RecordAttributeChange(string attributeSet, string attribute, object oldValue)
        {
            var undo = UndoManager.Current;
            if (undo?.OpenGroup != null && undo.OpenGroup != m_CreatedIn && !IsDeleted)
            {
                undo.Add(new UndoUnit(manager => SetAttributeValue(attributeSet, attribute, oldValue)));
            }
        }
    }

    public partial class CoreObjectCollection
    {
        private void RecordSlot(int index, ICoreObject link)
        {
            var undo = UndoManager.Current;
            if (m_FixedIndex && undo?.OpenGroup != null)
            {
                undo.Add(new CoreObject.UndoUnit(manager => m_Items[index] = link));
            }
        }
    }
}
