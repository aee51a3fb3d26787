/*
 * Folds hash codes together by multiplying the running value by 397 and XORing in the next item's
 * hash, since multiplication binds tighter than XOR.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.MC.Drives.Dcc.Common.Tools
{
    public static class HashCodeHelper
    {
        [SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow", MessageId = "hashCode*397", Justification = "It is needed")]
        public static int CombineHashCode<T>(this int hashCode, T obj)
        {
            // Throws for null, so callers whose items may be null must substitute a value, as
            // GetXor does.
            ArgumentForSQ.VerifyNotNull(obj, "obj");
            return hashCode * 397 ^ obj.GetHashCode();
        }

        public static int GetXor(IList<object> list)
        {
            ArgumentForSQ.VerifyNotNull(list, "list");

            int hashCode = 397;
            foreach (var item in list)
            {
                if (item is null)
                {
                    // Null items contribute the hash of the int 1 instead of throwing: a list
                    // holding only null gives 397 * 397 ^ 1 = 157608, and an empty list returns
                    // 397.
                    hashCode = hashCode.CombineHashCode(1);
                }
                else
                {
                    hashCode = hashCode.CombineHashCode(item);
                }
            }
            return hashCode;
        }
    }
}
