// Stand-in for the engineering platform's PLC languages (outside host): the business logic of a block of a PLC program
// as the test suite's PLC program access (087) reads it: the block's name (its core attributes' name) and class, an
// internal block that can be changed, and its name as a property of its property container.
using System;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Lang.API.TypeSystem;
using Siemens.Welrator.Lang.Model.Blocks;

namespace Siemens.Welrator.PlcLanguages.BlockLogic
{
    /// <summary>A block's business logic: an internal block of the given class, named by its core object.</summary>
    public partial class BlockLogic : IBlock, IPropertyContainer
    {
        public BlockLogic(ICoreObject coreObject, BlockClass blockClass)
        {
            CoreObject = coreObject;
            Blocktype = blockClass;
        }

        public ICoreObject CoreObject { get; }
        public BlockClass Blocktype { get; }
        private ICoreAttributes Attributes => (ICoreAttributes)CoreObject.GetAttributeSet(typeof(ICoreAttributes));
        public string Name => Attributes.Name;
        public string Subtype => Attributes.Subtype;
        public ProgrammingLanguage Language => ProgrammingLanguage.SCL;
        public bool AutoNumber => true;
        public bool IsReadOnly => false;
        public BlockKind Kind => BlockKind.Internal;
        public object TypeLibraryInfo => null;
        public bool IsSupported(bool checkKnowHowProtection) => true;
        public string GetAbsoluteName() => Name;
        public object GetBlockAttribute(PLInterface.BlockAttribute attribute) => null;

        // The block's name as the property of its core attributes.
        public event EventHandler ObjectChanged { add { } remove { } }
        public System.Collections.Generic.IList<string> Properties => new[] { NameProperty.Id };
        public IPropertyAdapter this[string name] => name == NameProperty.Id ? new NameProperty(Attributes) : null;

        private sealed class NameProperty : IPropertyAdapter
        {
            internal const string Id = "Siemens.Automation.ObjectFrame.ICoreAttributes.Name";
            private readonly ICoreAttributes m_Attributes;
            public NameProperty(ICoreAttributes attributes) { m_Attributes = attributes; }
            public bool Browsable => true;
            public bool Enable => true;
            public bool ReadOnly => false;
            public string PropertyName => Id;
            public object PropertyOwner => m_Attributes;
            public Type PropertyType => typeof(string);
            public object PropertyValue { get => m_Attributes.Name; set => m_Attributes.Name = (string)value; }
            public TypeConverter TypeConverter => null;
            public object TypeEditor => null;
            public void SetValueWithoutCommand(object value) => PropertyValue = value;
            public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged { add { } remove { } }
            public object GetService(Type serviceType) => null;
        }
    }
}
