/*
 * List entry that shows its multi-language text through ToString and carries an optional unit
 * text, which stays null when none is given.
 */
using Siemens.Automation.Basics;

namespace Siemens.Welrator.PlcSim.Common.UI
{
    public class MultiLanguageStringListItem
    {
        public MultiLanguageStringListItem(MultiLanguageString text, MultiLanguageString unitText = null)
        {
            Text = text;
            UnitText = unitText;
        }
        private readonly MultiLanguageString Text;

        public MultiLanguageString UnitText { get; }

        public override string ToString()
        {
            return Text.ToString();
        }
    }
}
