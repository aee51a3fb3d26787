// Stand-in for the engineering platform's basics (outside host): members the styleguide parts call, and the drop-down editing of
// a UI type editor (the scope selector).
namespace Siemens.Automation.Basics.Extensions
{
    using System;
    using System.Collections;
    using System.Linq;

    public static partial class BasicsExtensions
    {
        /// <summary>The first element of the given type that matches, or null.</summary>
        public static T FoundOrNull<T>(this IEnumerable collection, Func<T, bool> predicate) where T : class
        {
            return collection.OfType<T>().FirstOrDefault(predicate);
        }
    }
}

namespace Siemens.Automation.Basics.DataBinding
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    public partial class UITypeEditorBase
    {
        /// <summary>
        /// The platform's drop-down editing: the editor service shows the hosted control; when it closes, the value is taken
        /// if the editor's check passes.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            Control control = service == null ? null : HostedControl(context, provider, value);
            if (control == null)
            {
                return value;
            }
            service.DropDownControl(control);
            object edited = ValidateValueAndVisualizeErrorState() ? Value : value;
            PerformCleanUp();
            return edited;
        }
    }
}
