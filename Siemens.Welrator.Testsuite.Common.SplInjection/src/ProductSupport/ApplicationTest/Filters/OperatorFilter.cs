/*
 * Common base for the Not, And and Or nodes: Type is Operator, so AutoCompletionFilter.Matches
 * always converts them, and OperatorType plus the Operands sequence drive flattening, XML and
 * equality. XML writes an element named after the operator and nests each operand's XML inside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Enum;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters
{
    internal abstract class OperatorFilter : AutoCompletionFilter, IEquatable<OperatorFilter>
    {
        public override AutoCompletionFilterType Type => AutoCompletionFilterType.Operator;
        public abstract OperatorFilterType OperatorType { get; }
        public abstract IEnumerable<AutoCompletionFilter> Operands { get; }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = base.GetHashCode();
                int operatorTypeHash = OperatorType.GetHashCode();

                // Aggregate without a seed needs at least one operand; XOR makes the hash
                // independent of operand order, which still agrees with the order-sensitive
                // SequenceEqual in Equals.
                int operandsHash = Operands.Select(operand => operand.GetHashCode()).Aggregate((accu, code) => accu ^ code);
                return hashCode ^ operatorTypeHash ^ operandsHash;
            }
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public override void ToXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            writer.WriteStartElement(OperatorType.ToString());

            foreach (AutoCompletionFilter operand in Operands)
            {
                operand.ToXml(writer);
            }

            writer.WriteEndElement();
        }

        #region Equality

        public override bool Equals(AutoCompletionFilter other)
        {
            if (!base.Equals(other))
            {
                return false;
            }
            // The base has already required the same Type; the cast reaches the operator-specific
            // comparison below.
            return Equals(other as OperatorFilter);
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public virtual bool Equals(OperatorFilter other)
        {
            if (other == null)
            {
                return false;
            }

            if (OperatorType != other.OperatorType)
            {
                return false;
            }

            // Operands are compared pairwise in order with their own Equals, so an OrFilter over
            // [a, b] is not equal to one over [b, a].
            return Operands.SequenceEqual(other.Operands);
        }
        #endregion Equality
    }
}
