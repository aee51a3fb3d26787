using Siemens.Welrator.Testsuite.Common.Resources.DataType;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime
{
    /// <summary>
    /// Class which represents the value of a member in Hex format.
    /// </summary>
    public class MemberValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MemberValue"/> class.
        /// </summary>
        /// <param name="dataType">DataType of the member.</param>
        /// <param name="value">Value represented in hex format</param>
        public MemberValue(DataType dataType, object value)
        {
            this.DataType = dataType;
            this.Value = value;
            // Runs in the constructor and the setter is private, so Value is never null
            // afterwards.
            this.FixNullValue();
        }

        /// <summary>
        /// Gets the Value of the Member represented in Hex format.
        /// </summary>
        public object Value { get; private set; }

        /// <summary>
        /// Gets the Data type of the member
        /// </summary>
        public DataType DataType { get; }

        /// <summary>
        /// If the user provides a null value, then fix it with default ones
        /// </summary>
        private void FixNullValue()
        {
            // Non-null values are kept as given, with no check against DataType.
            if ((dynamic)this.Value != null)
            {
                return;
            }

            switch (this.DataType)
            {
                case DataType.BOOL:
                    this.Value = false;
                    break;
                case DataType.STRING:
                case DataType.WSTRING:
                    this.Value = string.Empty;
                    break;
                default:
                    // Every other type gets a single zero byte, whatever the member's width, e.g.
                    // an INT also gets (byte)0.
                    this.Value = (byte)0x0;
                    break;
            }
        }
    }
}
