/*
 * Binds a core object's comment text, in the current UI culture, to a grid cell. Reading gives an
 * empty string when the object has no attributes or no comment. Writing through PropertyValue
 * wraps SetValueWithoutCommand in the transaction, whose undo description combines the row's name,
 * the localized column name and the new value. SetCoreObject must be called before the value is
 * read or written. CommentPropertyName supplies the localized column name, which GetService also
 * hands out.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Common.Resources;

namespace Siemens.Welrator.PlcSim.Common.PropertyAdapters
{
    /// <summary>
    /// The comment of a table row (the object's comment text). A change from the user goes through an undoable
    /// transaction named after the row.
    /// </summary>
    public class CommentAdapter : IPropertyAdapter
    {
        private static readonly TypeConverter Converter = new StringConverter();
        private readonly ObjectFrameTransaction InTransaction;
        private readonly CommentPropertyName LocalizedName;
        private readonly UndoDescription UndoDescription;
        private readonly IRowIdentity RowName;

        public CommentAdapter(ObjectFrameTransaction inTransaction, CommentPropertyName propertyName, UndoDescription undoDescription, IRowIdentity rowName)
        {
            InTransaction = inTransaction;
            LocalizedName = propertyName;
            UndoDescription = undoDescription;
            RowName = rowName;
        }

        public ICoreObject CoreObject { get; private set; }

        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged = (sender, args) => { };

        public void SetCoreObject(ICoreObject coreObject)
        {
            CoreObject = coreObject;
        }

        public object PropertyValue
        {
            get { return CoreObject.GetAttributes<ICoreAttributes>()?.Comment?.GetText(CultureInfo.CurrentUICulture) ?? string.Empty; }
            set
            {
                // Row and column names are read before the transaction starts, so the description
                // lambda uses these captured values.
                var rowName = RowName.Get(CoreObject);
                var propertyName = LocalizedName.GetAttributeName(new PETypeDescriptorContext(PropertyAdapter: this));
                InTransaction.CanUndo(() => SetValueWithoutCommand(value), c => UndoDescription.Get(rowName.String, propertyName, value, TypeConverter));
            }
        }

        public void SetValueWithoutCommand(object value)
        {
            var attributes = CoreObject.GetAttributes<ICoreAttributes>();
            // An object without a comment gets a new text attribute named "Comment".
            var comment = attributes.Comment ?? CoreTextAttribute.CreateInstance(CoreObject.Context, "Comment");
            comment.SetText(CultureInfo.CurrentUICulture, (string)value);
            // The default text is set only once: if the first text is "A", it stays "A" after a
            // later write of "B".
            comment.DefaultText = comment.DefaultText ?? (string)value;
            // Assigning it back attaches a newly created attribute to the object.
            attributes.Comment = comment;
            // Raised on every write, whether or not it went through the transaction.
            PropertyChanged(this, new PropertyAdapterUpdateEventArgs(true, false));
        }

        public object GetService(Type serviceType)
        {
            // The name localization is matched before the adapter itself; any other type gets
            // null.
            return serviceType.IsInstanceOfType(LocalizedName) ? LocalizedName : serviceType.IsInstanceOfType(this) ? this : null;
        }

        public TypeConverter TypeConverter => Converter;
        public object TypeEditor => null;
        public bool ReadOnly => false;
        public bool Browsable => true;
        public bool Enable => true;
        public string PropertyName => "Comment";
        public object PropertyOwner => CoreObject;
        public Type PropertyType => typeof(string);
    }

    public class CommentPropertyName : IPropertyLocalization
    {
        /// <summary>
        /// Loaded once per instance and returned for every context.
        /// </summary>
        private readonly MultiLanguageString Name = MultiLanguage.Load(() => Resource.ID_Comment);

        public MultiLanguageString GetAttributeName(ITypeDescriptorContext typeContext)
        {
            return Name;
        }
    }
}
