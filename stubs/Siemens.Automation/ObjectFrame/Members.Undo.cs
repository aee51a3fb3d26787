// Stand-in for the engineering platform's object frame (Siemens.Automation.ObjectFrame, outside host): while a command
// runs, a new object and an attribute change are units of the platform's undo manager (a deletion always is): undone,
// the new object is deleted and the attribute gets its old value. An object's attributes set by the command that made
// it go with it.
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
}
