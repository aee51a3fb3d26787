namespace Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter
{
    using System;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
    using Siemens.MC.Drives.Dcc.Common;
    using Siemens.MC.Drives.Dcc.Common.Tools;
    using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
    using Siemens.MC.Drives.Dcc.DccLogic.Common;
    using Siemens.Welrator.ES.Interfaces;

    /// <summary>
    /// Represents the block property adapter.
    /// </summary>
    [Serializable]
    internal class BlockPropertyAdapter : PropertyAdapterBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BlockPropertyAdapter" /> class.
        /// </summary>
        /// <param name="propertyContainer">The property container.</param>
        /// <param name="domainObject">The domain object.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="targetAttributeName">Name of the target attribute.</param>
        /// <param name="type">The type.</param>
        /// <param name="readOnly">if set to <c>true</c> the adapter is read only.</param>
        public BlockPropertyAdapter(IPropertyContainer propertyContainer, IDomainObject domainObject, string propertyName, string targetAttributeName, Type type, bool readOnly)
            : base(propertyContainer, domainObject, propertyName, targetAttributeName, type, readOnly)
        {
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        public override object PropertyValue
        {
            get
            {
                // A new block wrapper is built on each read, so the value always reflects the
                // current domain object.
                var block = new UBlock(DomainObject);
                var blockType = block.UBlockType;

                // Names are compared with exact, case-sensitive Equals; a name matching none of
                // the three returns null.
                if (PropertyName.Equals("Target.BlockComment"))
                {
                    return block.Comment;
                }

                // Falls back to the block type's comment when the block's own comment is null or
                // empty; for example, block comment "" with type comment "Ramp" gives "Ramp".
                if (PropertyName.Equals("FunctionCharts.Comment"))
                {
                    string comment = block.Comment;
                    if (string.IsNullOrEmpty(comment))
                    {
                        comment = blockType.Comment;
                    }

                    return comment;
                }

                // The type comment is only read here; the setter ignores this name.
                if (PropertyName.Equals("Target.BlockTypeComment"))
                {
                    return blockType.Comment;
                }

                return null;
            }

            set
            {
                // Only the two block comment names are writable; a value set under any other name
                // is silently ignored.
                if (PropertyName.Equals("Target.BlockComment") || PropertyName.Equals("FunctionCharts.Comment"))
                {
                    this.ExecuteCommand(value);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [read only].
        /// </summary>
        /// <value>
        /// <c>true</c> if [read only]; otherwise, <c>false</c>.
        /// </value>
        public override bool ReadOnly
        {
            get
            {
                // Evaluated on every read, so the adapter becomes read only as soon as the core
                // object's context is read only.
                return base.ReadOnly || DomainObject.MapToCoreObject().Context.IsReadOnly;
            }
        }

        /// <summary>
        /// Sets the value without command.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void SetValueWithoutCommand(object value)
        {
            if (PropertyName.Equals("Target.BlockComment") || PropertyName.Equals("FunctionCharts.Comment"))
            {
                // Null is rejected only for the writable names; for any other name the call does
                // nothing, even with null.
                Argument.VerifyNotNull(value, "value");

                var block = new UBlock(DomainObject);
                // Both names write the block's own Comment, never the block type's comment.
                block.Comment = value.ToString();
                // Raised after the assignment so that listeners already read the new comment.
                this.OnObjectChanged(this, new DomainObjectChangedEventArgs(DomainObject));
            }
        }
    }
}
