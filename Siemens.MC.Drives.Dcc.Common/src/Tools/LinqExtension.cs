/*
 * Returns the first element of a sequence through an out parameter, reading at most one element
 * and disposing the enumerator; a null or empty source gives false and the type's default value.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.MC.Drives.Dcc.Common.Tools
{
    public static class LinqExtension
    {
        public static bool TryGetFirst<TSource>(this IEnumerable<TSource> source, out TSource first)
        {
            if (source !=  null)
            {
                using (var enumerator = source.GetEnumerator())
                {
                        if (enumerator.MoveNext())
                        {
                            first = enumerator.Current;
                            return true;
                        }
                }
            }
            first = default(TSource);
            return false;
        }
    }
}
