using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Openness.Roles;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    /// <summary>
    /// Adapter to set property "PositionX" and "PositionY".
    /// </summary>
    internal class StatementPositionAdapter : StatementPropertyAdapter<int>
    {
        /// <summary>
        /// Names of the adapter's parameter.
        /// </summary>
        public const string s_XPropertyName = "PositionX";
        public const string s_YPropertyName = "PositionY";
        /// <summary>
        /// One class serves both coordinates. Each instance is fixed to X or Y at construction, so
        /// exposing both properties takes two instances.
        /// </summary>
        private readonly bool m_AdaptsX;


        /// <summary>
        /// Initializes a new instance of the <see cref="StatementPositionAdapter"/> class.
        /// </summary>
        /// <param name="adaptsX">True if the adapter should return the X coordinate, false if Y.</param>
        /// <param name="propertyOwner">
        /// The statement instance whose property is accessed.
        /// </param>
        public StatementPositionAdapter(bool adaptsX, IDccObjectRole<IDccStatement> propertyOwner)
          : base(propertyOwner)
        {
            m_AdaptsX = adaptsX;
        }

        /// <summary>
        /// Gets or sets the statement's X or Y position.
        /// </summary>
        public override int PropertyValue
        {
            get => m_AdaptsX ? DccObject.PositionX : DccObject.PositionY;
            set
            {
                // Only the chosen coordinate changes; the other keeps its value. No range check is
                // made here, so any int, including a negative one, reaches the statement.
                if (m_AdaptsX)
                {
                    DccObject.PositionX = value;
                }
                else
                {
                    DccObject.PositionY = value;
                }
            }
        }

        /// <sl:RedundantOverrideAttribute />
        public override bool ReadOnly => false;

        /// <sl:RedundantOverrideAttribute />
        public override string PropertyName => m_AdaptsX ? s_XPropertyName : s_YPropertyName;
    }
}
