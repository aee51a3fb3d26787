/*
 * Converts an object to and from an INI-like text by reflection. Serialisiere writes a
 * "[TypeName]" section of Name=value lines for int, string, float, double, char and byte
 * properties, then one "[TypeName.Property]" section per collection property with one line per
 * item, joining two-part items with "<|>". Deserialisiere reads that layout back into a new
 * instance and returns null when any readable and writable property is still null afterwards.
 * FindIEnumerable finds the IEnumerable<T> a type implements.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ControlCenterInterfaces
{
    public class IniTools
    {
        public static string Serialisiere(object instanz)
        {
            return GetString(instanz);
        }

        /// <summary>
        /// The type needs a public parameterless constructor, and only properties are filled;
        /// fields are ignored.
        /// </summary>
        public static object Deserialisiere(Type type, string text)
        {
            StringReader re = new StringReader(text);
            object result = Activator.CreateInstance(type);
            PropertyInfo[] properties = result.GetType().GetProperties();
            string currentVariable = string.Empty;
            string line;
            while ((line = re.ReadLine()) != null)
            {
                // A header without a dot, such as "[Cfg]", selects the "this" section of plain
                // properties; "[Cfg.Names]" selects the collection property Names, with the
                // closing bracket stripped from the name.
                if (line.StartsWith("["))
                {
                    string[] tmp = line.Split('.');
                    if (1 == tmp.Length)
                        currentVariable = "this";
                    else
                        currentVariable = tmp[1].Replace("]", "");
                }
                else
                {
                    if ("this".Equals(currentVariable))
                    {
                        // The line is split at the first "=" only, so values may contain "=".
                        string[] parts = line.Split(new[] { '=' }, 2);
                        // Lines without "=", including blank ones, and names that match no
                        // property are skipped. Numbers are parsed with the current culture, so
                        // "1.5" and "1,5" read differently by locale, and a property of any other
                        // type, such as bool, is left unchanged.
                        if (2 == parts.Length)
                        {
                            var prop = properties.SingleOrDefault(x => x.Name.Equals(parts[0]));
                            if (null != prop)
                            {
                                if (prop.PropertyType == typeof(int))
                                    prop.SetValue(result, Convert.ToInt32(parts[1]), null);
                                if (prop.PropertyType == typeof(string))
                                    prop.SetValue(result, parts[1], null);
                                if (prop.PropertyType == typeof(float))
                                    prop.SetValue(result, Convert.ToSingle(parts[1]), null);
                                if (prop.PropertyType == typeof(double))
                                    prop.SetValue(result, Convert.ToDouble(parts[1]), null);
                                if (prop.PropertyType == typeof(char))
                                    prop.SetValue(result, Convert.ToChar(parts[1]), null);
                                if (prop.PropertyType == typeof(byte))
                                    prop.SetValue(result, Convert.ToByte(parts[1]), null);
                            }
                        }
                    }
                    else
                    {
                        // An unknown section name gives null here, and its lines are ignored.
                        var prop = properties.SingleOrDefault(x => x.Name.Equals(currentVariable));
                        // Sections are matched to a property by name; string is excluded even
                        // though it is enumerable.
                        if (null != prop && typeof(IEnumerable).IsAssignableFrom(prop.PropertyType) && typeof(string) != prop.PropertyType)
                        {
                            // A section with no item lines still creates the empty collection,
                            // which keeps the property non-null for the final check below.
                            if (prop.GetValue(result, null) == null)
                                prop.SetValue(result, Activator.CreateInstance(prop.PropertyType), null);

                            if (!string.IsNullOrEmpty(line))
                            {
                                var list = (IEnumerable)prop.GetValue(result, null);
                                var listitemtypes = prop.PropertyType.GetGenericArguments();
                                var values = new object[listitemtypes.Length];
                                string[] lineitems = line.Split(new[] { "<|>" }, StringSplitOptions.None);
                                // The item count must match the number of generic arguments, else
                                // the line is dropped. For Dictionary<string,string> the line
                                // "a<|>b" gives two values, and Add(string,string) takes them
                                // directly.
                                if (lineitems.Length == listitemtypes.Length)
                                {
                                    for (var i = 0; i < listitemtypes.Length; i++)
                                    {
                                        if (listitemtypes[i] == typeof(int))
                                            values[i] = Convert.ToInt32(lineitems[i]);
                                        if (listitemtypes[i] == typeof(string))
                                            values[i] = lineitems[i];
                                        if (listitemtypes[i] == typeof(float))
                                            values[i] = Convert.ToSingle(lineitems[i]);
                                        if (listitemtypes[i] == typeof(double))
                                            values[i] = Convert.ToDouble(lineitems[i]);
                                        if (listitemtypes[i] == typeof(char))
                                            values[i] = Convert.ToChar(lineitems[i]);
                                        if (listitemtypes[i] == typeof(byte))
                                            values[i] = Convert.ToByte(lineitems[i]);
                                    }

                                    var addmethod = prop.PropertyType.GetMethod("Add");
                                    if (addmethod.GetParameters().Count() == values.Count())
                                        addmethod.Invoke(list, values);
                                    else if (addmethod.GetParameters().Count() == 1)
                                    {
                                        // Reached when Add takes one argument but the generic
                                        // argument count differs: the element type is read from
                                        // the collection at runtime, and an element is built by
                                        // the constructor that matches the parsed values.
                                        var instance = ListOfWhat(prop.GetValue(result, null));
                                        var objectInstance = Activator.CreateInstance(instance, values);

                                        addmethod.Invoke(list, new[] { objectInstance });
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Set incomplete configs to null
            foreach (PropertyInfo pi in result.GetType().GetProperties())
            {
                // Value-type properties are never null, so this rejects the whole result when a
                // string or collection property was never set, e.g. a string property with no line
                // in the text.
                if (pi.CanRead && pi.CanWrite && pi.GetValue(result, null) == null)
                    return null;
            }

            return result;
        }

        /// <summary>
        /// Dynamic dispatch lets the runtime bind T from the collection's actual
        /// IEnumerable&lt;T&gt; implementation.
        /// </summary>
        private static Type ListOfWhat(dynamic list)
        {
            return ListOfWhat2(list);
        }

        private static Type ListOfWhat2<T>(System.Collections.Generic.IEnumerable<T> list)
        {
            return typeof(T);
        }

        /// <summary>
        /// Returns the closed IEnumerable&lt;T&gt; of a type: int[] gives IEnumerable&lt;int&gt;,
        /// List&lt;int&gt; is matched through its generic argument, and other types are searched
        /// through their interfaces and then their base types. Null and string give null.
        /// </summary>
        private static Type FindIEnumerable(Type seqType)
        {
            if (seqType == null || seqType == typeof(string))
                return null;
            if (seqType.IsArray)
                return typeof(System.Collections.Generic.IEnumerable<>).MakeGenericType(seqType.GetElementType());
            if (seqType.IsGenericType)
                foreach (Type arg in seqType.GetGenericArguments())
                {
                    Type ienum = typeof(System.Collections.Generic.IEnumerable<>).MakeGenericType(arg);
                    if (ienum.IsAssignableFrom(seqType))
                    {
                        return ienum;
                    }
                }
            Type[] ifaces = seqType.GetInterfaces();
            if (ifaces != null && ifaces.Length > 0)
                foreach (Type iface in ifaces)
                {
                    Type ienum = FindIEnumerable(iface);
                    if (ienum != null) return ienum;
                }
            if (seqType.BaseType != null && seqType.BaseType != typeof(object))
            {
                return FindIEnumerable(seqType.BaseType);
            }
            return null;
        }

        private static string GetString(object instanz)
        {
            StringBuilder builder = new StringBuilder();
            // Only public properties of the six simple types go into the first section; a blank
            // line then separates the collection sections, and each of those also ends with a
            // blank line.
            builder.AppendLine(string.Format("[{0}]", instanz.GetType().Name));
            PropertyInfo[] pi = instanz.GetType().GetProperties();
            foreach (PropertyInfo itemproperty in pi)
            {
                if (itemproperty.PropertyType == typeof(int) ||
                    itemproperty.PropertyType == typeof(string) ||
                    itemproperty.PropertyType == typeof(float) ||
                    itemproperty.PropertyType == typeof(double) ||
                    itemproperty.PropertyType == typeof(char) ||
                    itemproperty.PropertyType == typeof(byte))
                {
                    // ToString formats float and double with the current culture, the same culture
                    // the reader parses them with.
                    builder.AppendLine(string.Format("{0}={1}", itemproperty.Name, itemproperty.GetValue(instanz, null)));
                }
            }
            builder.AppendLine();
            foreach (PropertyInfo itemproperty in pi)
            {
                if (typeof(IEnumerable).IsAssignableFrom(itemproperty.PropertyType) && typeof(string) != itemproperty.PropertyType)
                {
                    builder.AppendLine(string.Format("[{0}.{1}]", instanz.GetType().Name, itemproperty.Name));
                    foreach (var item in (IEnumerable)itemproperty.GetValue(instanz, null))
                    {
                        var itemtype = item.GetType();
                        if (itemtype == typeof(int) ||
                            itemtype == typeof(string) ||
                            itemtype == typeof(float) ||
                            itemtype == typeof(double) ||
                            itemtype == typeof(char) ||
                            itemtype == typeof(byte))
                        {
                            builder.AppendLine(string.Format("{0}", item.ToString()));
                        }
                        // A generic item with exactly two type arguments, such as
                        // KeyValuePair<string,string>, is written from its first two properties as
                        // "first<|>second"; items of any other non-simple type write nothing.
                        if (itemtype.IsGenericType)
                        {
                            var listtypes = itemtype.GetGenericArguments();
                            var itemproperties = itemtype.GetProperties();
                            var value = itemproperties[0].GetValue(item, null);
                            if (2 == listtypes.Count())
                                builder.AppendLine(string.Format("{0}<|>{1}", itemproperties[0].GetValue(item, null), itemproperties[1].GetValue(item, null)));
                        }
                    }
                    builder.AppendLine();
                }
            }
            return builder.ToString();
        }
    }
}
