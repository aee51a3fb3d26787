// Stand-in for the clipr command-line parser (NuGet package not served here): fills the properties marked
// with NamedArgument from "-x value", "--name value" or "--name=value"; anything else is a ParseException.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace clipr
{
    [AttributeUsage(AttributeTargets.Property)]
    public class NamedArgumentAttribute : Attribute
    {
        public NamedArgumentAttribute(char shortName, string longName)
        {
            ShortName = shortName;
            LongName = longName;
        }

        public char ShortName { get; }

        public string LongName { get; }
    }

    public class ParseException : Exception
    {
        public ParseException(string message) : base(message)
        {
        }
    }

    public static class CliParser
    {
        public static T Parse<T>(string[] args) where T : new()
        {
            var result = new T();
            var byShort = new Dictionary<string, PropertyInfo>();
            var byLong = new Dictionary<string, PropertyInfo>();
            foreach (var property in typeof(T).GetProperties())
            {
                var named = property.GetCustomAttribute<NamedArgumentAttribute>();
                if (named == null) continue;
                byShort[named.ShortName.ToString()] = property;
                if (named.LongName != null) byLong[named.LongName] = property;
            }

            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                string name;
                string value = null;
                PropertyInfo property;
                if (arg.StartsWith("--"))
                {
                    name = arg.Substring(2);
                    int equals = name.IndexOf('=');
                    if (equals >= 0)
                    {
                        value = name.Substring(equals + 1);
                        name = name.Substring(0, equals);
                    }
                    byLong.TryGetValue(name, out property);
                }
                else if (arg.StartsWith("-") && arg.Length == 2)
                {
                    name = arg.Substring(1);
                    byShort.TryGetValue(name, out property);
                }
                else
                {
                    throw new ParseException("Unexpected argument: " + arg);
                }

                if (property == null)
                {
                    throw new ParseException("Unknown argument: " + arg);
                }
                // Every named argument takes a value, inline or from the next argument. clipr's
                // StoreTrue-style actions, which take none, are not supported by this stub.
                if (value == null)
                {
                    if (i + 1 >= args.Length)
                    {
                        throw new ParseException("Missing value for argument: " + arg);
                    }
                    value = args[++i];
                }
                property.SetValue(result, Convert.ChangeType(value, property.PropertyType));
            }
            return result;
        }
    }
}
