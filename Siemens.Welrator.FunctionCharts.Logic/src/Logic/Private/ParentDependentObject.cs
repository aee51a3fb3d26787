/*
 * Base for domain objects that have no data of their own. Deletion state, data, event source,
 * context core object and common id base all come from the parent. Identity is the domain type
 * plus the parent, so two instances of one type under equal parents are equal and hash alike.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    abstract class ParentDependentObject : DomainObject
    {
		protected ParentDependentObject()
        {
		}

		public override bool Equals(DomainObject other)
		{
			// Equality needs a non-null Parent on this instance.
			return other != null && DomainType.Id == other.DomainType.Id && Parent.Equals(other.Parent);
		}

		public override int GetHashCode()
		{
			return DomainType.Id ^ Parent.GetHashCode();
		}

		#region Overrides of DomainObject

		public override bool IsDeleted
		{
			get { return Parent.IsDeleted; }
		}

        public override object GetData(bool forWrite)
        {
            return Parent.GetData(forWrite);
        }

		public override DataEventSource GetDataEventSource()
		{
			return Parent.GetDataEventSource();
		}

        public override object GetCommonObjectIdBase()
        {
            // With a directly identified parent, the parent's id base is shared; otherwise the
            // parent object itself serves as the base.
            if (Parent.CommonObjectIdType == CommonObjectId_Direct)
            {
                return Parent.GetCommonObjectIdBase();
            }
            return Parent;
        }

        public override ICoreObject GetContextCoreObject()
        {
            return Parent.GetContextCoreObject();
        }

		#endregion
    }
}
