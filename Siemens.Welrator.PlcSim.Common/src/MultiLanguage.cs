/*
 * Builds MultiLanguageString values from a resource name and the type that declares it. Load takes
 * the name from a member-access lambda, so renaming the resource member also updates the lookup.
 * The GetLocalizedString extensions take the name as a string and use the caller's static type.
 * Passing a DynamicStringParameters selects the overload that adds a true flag.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.PlcSim.Common
{
    public static class MultiLanguage
    {
        public static MultiLanguageString Load(Expression<Func<string>> exp, params object[] formatParams)
        {
            // Only a direct member access is accepted, e.g. () => Resources.Title gives name
            // "Title" and declaring type Resources; a method call or constant throws.
            var body = exp.Body as MemberExpression;
            if (body == null)
            {
                throw new Exception("Parameter must be a member expression like 'MyResourceClass.MyResourceName'");
            }

            MemberInfo mi = body.Member;
            return new MultiLanguageString(mi.Name, mi.DeclaringType, formatParams);
        }
    }

    public static class MultiLanguageStringResourceLoader
    {
        public static MultiLanguageString GetLocalizedString<T>(this T t, string id, params object[] formatParams)
        {
            // typeof(T) is the static type at the call site, so a call through a base-class
            // reference uses the base type.
            return new MultiLanguageString( id, typeof(T), formatParams);
        }

        public static MultiLanguageString GetLocalizedString<T>(this T t, string id, DynamicStringParameters formatParameters)
        {
            return new MultiLanguageString( id, typeof(T), true, formatParameters.Parameters);
        }
    }

    public class DynamicStringParameters
    {
        public DynamicStringParameters(params object[] parameters)
        {
            Parameters = parameters;
        }

        public object[] Parameters { get; }
    }
}
