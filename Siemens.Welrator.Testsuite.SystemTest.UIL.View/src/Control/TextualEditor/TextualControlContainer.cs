/*
 * A UserControl subclass with only an empty constructor and no behaviour of its own.
 */
using Siemens.Automation.UI.Controls;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor
{
    internal class TextualControlContainer : UserControl
    {
        public TextualControlContainer()
        {

        }
    }
}
