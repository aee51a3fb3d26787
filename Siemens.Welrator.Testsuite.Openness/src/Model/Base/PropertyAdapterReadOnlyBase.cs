using System;

namespace Siemens.Welrator.Testsuite.Openness.Model.Base
{
    /// <summary>
    /// Base class for the readonly property 
    /// to be saved in the brwoser
    /// </summary>
    internal abstract class PropertyAdapterReadOnlyBase<T> : PropertyAdapterBase<T>
    {
        protected override T PropertyValue
        {
            // Every write throws, including null writes and SetValueWithoutCommand, because both
            // end up here.
            set
            {
                throw new NotSupportedException();
            }
        }

        protected override bool ReadOnly
        {
            get
            {
                return true;
            }
        }
    }
}
