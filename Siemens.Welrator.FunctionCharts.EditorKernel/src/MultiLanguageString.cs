using System;
using System.Globalization;
using System.Resources;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
  /// <summary>
  /// Class to use a string with words in other languages
  /// </summary>
  internal class MultiLanguageString
  {
    /// <summary>
    /// The id of the RESX file string
    /// </summary>
    private string m_ResourceId;

    /// <summary>
    /// The type whose resources hold the string
    /// </summary>
    private Type m_Creator;

    /// <summary>
    /// an array of parameters that are used with string.Format()
    /// </summary>
    private object[] m_Params;

    /// <summary>
    /// the string which is returned unchanged when ToString() is used
    /// </summary>
    private string m_FixedString;

    /// <summary>
    /// The culture that is used for the translation if m_Creator is set
    /// </summary>
    private static CultureInfo s_Culture = null;

    /// <summary>
    /// Sets the culture to use with all instances of the class
    /// </summary>
    public static CultureInfo Culture
    {
      // Static, so the culture applies to every instance and is read again on each ToString call;
      // null lets ResourceManager use the current UI culture.
      set { s_Culture = value; }
    }

		/// <summary>
		/// The constructor that takes a string as argument.
		/// It is used mainly for error messages.
		/// </summary>
		/// <param name="fixedString">the content</param>
		public MultiLanguageString(string fixedString)
		{
			m_ResourceId = null;
			m_Creator = null;
			m_Params = null;
			m_FixedString = fixedString;
		}

    /// <summary>
    /// A constructor taking the resource id and the type of the creator
    /// </summary>
    /// <param name="resourceId">the resource id of the string that has to be translated</param>
    /// <param name="creatorType">the type of the creator</param>
    public MultiLanguageString(string resourceId, Type creatorType)
    {
      m_ResourceId = resourceId;
      m_Creator    = creatorType;
      m_Params     = null;
      m_FixedString = null;
    }

    /// <summary>
    /// A constructor taking the resource id and the type of the creator
    /// </summary>
    /// <param name="resourceId">the resource id of the string that has to be translated</param>
    /// <param name="assemblyName">the name of the assembly, where the type is defined</param>
    /// <param name="typeName">the fullname of the type</param>
    public MultiLanguageString(string resourceId, string assemblyName, string typeName)
    {
      m_ResourceId = resourceId;
      // The assembly is loaded here at construction, so a failing load surfaces now rather than at
      // ToString.
      m_Creator = GetCreatorFromAssembly(assemblyName, typeName);
      m_Params     = null;
      m_FixedString = null;
    }

    /// <summary>
    /// A constructor taking the resource id and the type of the creator
    /// </summary>
    /// <param name="resourceId">the resource id of the string that has to be translated</param>
    /// <param name="creatorType">the type of the creator</param>
    /// <param name="parameters">the params are used with string.Format()</param>
    public MultiLanguageString(string resourceId, Type creatorType, params object[] parameters)
    {
      m_ResourceId = resourceId;
      m_Creator    = creatorType;
      m_Params     = parameters;
      m_FixedString = null;
    }

    /// <summary>
    /// A constructor taking the resource id and the type of the creator
    /// </summary>
    /// <param name="resourceId">the resource id of the string that has to be translated</param>
    /// <param name="assemblyName">the name of the assembly, where the type is defined</param>
    /// <param name="typeName">the fullname of the type</param>
    /// <param name="parameters">the params are used with string.Format()</param>
    public MultiLanguageString(string resourceId, string assemblyName, string typeName, params object[] parameters)
    {
      m_ResourceId = resourceId;
      m_Creator = GetCreatorFromAssembly(assemblyName, typeName);
      m_Params = parameters;
      m_FixedString = null;
    }

    /// <summary>
    /// The implicit operator takes a string and creates a multi language string
    /// </summary>
    /// <param name="fixedString">the content</param>
    /// <returns>the multi language string holding the content</returns>
    public static implicit operator MultiLanguageString(string fixedString)
    {
      // Lets a plain string stand where a MultiLanguageString is expected; such text is returned
      // as given and never translated.
      return new MultiLanguageString(fixedString);
    }

    /// <summary>
    /// converts the multi language string to a string
    /// </summary>
    /// <returns>the translated string</returns>
    public override string ToString()
    {
      string retValue = null;

      // A fixed string wins over everything else: no resource lookup is made and no parameters are
      // applied.
      if (m_FixedString != null)
      {
        return m_FixedString;
      }

      // The manager looks up resources named after the creator's full type name, in that type's
      // assembly.
      ResourceManager resManager = new ResourceManager(m_Creator);
      if (resManager != null)
      {
        try
        {
          retValue = resManager.GetString(m_ResourceId, s_Culture);
        }
        catch (ArgumentNullException) // caused by wrong resource id.
        {
          // Each failed lookup returns a readable marker instead of throwing, for example
          // "Resource not found: A.B - Title", so the caller can still show text.
          return "Resource not found: " + m_Creator.FullName + " - " + m_ResourceId;
        }
        catch (InvalidOperationException) // caused by wrong resource id
        {
          return "Resource not found: " + m_Creator.FullName + " - " + m_ResourceId;
        }
        catch (MissingManifestResourceException) // raised if no translation could be found
        {
          return "Resource not found: " + m_Creator.FullName + " - " + m_ResourceId;
        }
        catch (MissingSatelliteAssemblyException) // raised if no translation could be found or type is not defined
        {
          return "Resource not found: " + m_Creator.FullName + " - " + m_ResourceId;
        }
      }
      // With parameters the resource text is a format pattern, so "{0} of {1}" with 3 and 5 gives
      // "3 of 5".
      if (m_Params != null)
      {
        if (retValue == null)
        {
          return "Resource not found: " + m_Creator.FullName + " - " + m_ResourceId;
        }
        return string.Format(retValue, m_Params);
      }
      else
      {
        // Without parameters the looked-up text comes back unchanged, which is null when the id is
        // not in the resources.
        return retValue;
      }

    }

    private Type GetCreatorFromAssembly(string assemblyName, string typeName)
    {
      // Assembly.Load throws if the assembly cannot be loaded; GetType returns null if the type is
      // not in it.
      return System.Reflection.Assembly.Load(assemblyName).GetType(typeName);
    }
  }
}
