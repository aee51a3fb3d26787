using System;
using System.Collections.Generic;
using Siemens.Automation.Setup.Core;
using System.Threading;
using Siemens.Automation.Setup.Sia.Engine;
using System.Globalization;
using System.IO;
using System.Diagnostics;
using S = System;
using System.Runtime.InteropServices;
using System.Drawing;
using Siemens.Automation.Setup.Sia.Gui.Properties;
using System.Drawing.Imaging;
using System.Reflection;
using Siemens.Automation.Setup.Sia.Engine.Param;
using Siemens.Automation.Setup.Sia.Engine.Prop;

namespace Siemens.Automation.Setup.Sia.Gui.Environ
{
    /// <summary>
    /// Customized text output for SIA setup. The Ressources are stored in different files for each language.
    /// </summary>
    public class Ressources :MessageSender
    {
        #region Member

        /// <summary>
        /// A particular class shared by all the objects of same type. 
        /// It creates instance of the object when it is asked for the first time
        /// and returns the same object when requested again and again..
        /// </summary>
        private static Ressources uniqueInstance;

        /// <summary>
        /// Lock object to implement thread safe singleton
        /// </summary>
        private static Object syncLock = new object();

        /// <summary>
        /// The version of this implementation
        /// If the implementation changes and no longer handles older ULF files correctly,
        /// the ULF files need to be regenerated and installed together with the engine (SiaX.exe & Siax.MSI).
        /// </summary>
        private String m_Version = "1.0.0.0";

        private string m_ReadDir = null;

        private string m_ReadDirFallBack=null;

        private Dictionary<PICTURES, Image> m_PictureCache = new Dictionary<PICTURES, Image>();
        private Dictionary<BILLBOARDS, Image> m_BillboardCache = new Dictionary<BILLBOARDS, Image>();
        private Icon m_ARPIconCache = null;
        private bool m_bBillboardsLoaded = false;
        private bool m_bSiaPicturesLoaded = false;

        private List<Ressource> m_RessourceList = new List<Ressource>();

        private List<string> m_ULFFilesList = new List<string>();
        /// <summary>
        /// This is null until SupportedLanguages is first read, and it is then cached for the
        /// lifetime of the instance.
        /// </summary>
        private List<int> m_SupportedLanguages;

        /// <summary>
        /// Resource file path where the texts are stored
        /// </summary>
        public string RessourcesDirectory
        {
            get { return m_ReadDir; }
            set { m_ReadDir = value; }
        }
        public string RessourcesDirectoryFallBack
        {
            get { return m_ReadDirFallBack ; }
            set { m_ReadDirFallBack = value; }
        }

        #endregion
        #region Constructor

        /// <summary>
        /// Private contructor for thread safe singleton
        /// </summary>
        private Ressources()
        {
        }

        #endregion
        #region InternalFunctions

        #region Ressource-Definition
        /// <summary>
        /// Definition of the header keyword's
        /// </summary>
        public enum RessourceHeader
        {
            /// <summary>
            /// Language ID of the setup language
            /// </summary>
            LanguageID = 0,

            /// <summary>
            /// Primary Language number
            /// </summary>
            PrimLanguage = 1,

            /// <summary>
            /// Language-Text of the setup language
            /// </summary>
            SetupLanguageText = 2,

            /// <summary>
            /// Setup version
            /// </summary>
            Version = 3
        }

        /// <summary>
        /// Stores one Ressource Item
        /// </summary>
        public class Ressource:MessageSender
        {
            // standard value if nothing has been read in from ULF file
            private float m_fltFontSizeMultiplicator = 1f;            

            // stores the standard font
            private System.Drawing.Font m_StandardFont;

            // stores the information about font and font size of
            // the setup dialogs (if nothing different has been read / specified in ULF file)
            private FontInformation m_oFontInformation;

            /// <summary>
            /// Init
            /// </summary>
            public Ressource()
            {
                RessourceItems = new Dictionary<int, string>();
            }

            #region public props
            
            /// <summary>
            /// Language ID
            /// </summary>
            public int LanguageID { get; set; }

            /// <summary>
            /// Primary language ID (for one language, only the primary language has been converged)
            /// </summary>
            public int PrimaryLanguage { get; set; }

            /// <summary>
            /// Text of the language
            /// </summary>
            public string Text { get; set; }

            /// <summary>
            /// Version of the ULF file format 
            /// </summary>
            public string Version { get; set; }

            /// <summary>
            /// Stores all the requested resource texts
            /// </summary>
            public Dictionary<int, string> RessourceItems { get; private set; }

            /// <summary>
            /// font size multiplicator
            /// </summary>
            public float FontSizeMultiplicator
            {
                get
                {
                    return m_fltFontSizeMultiplicator;
                }
            }

            /// <summary>
            /// Information about font and size of controls
            /// </summary>
            /// <value>Instance of FontInformation</value>
            public FontInformation FontInformation
            {
                set { m_oFontInformation = value; }
                get { return m_oFontInformation; }
            }

            /// <summary>
            /// Standard Font (use this painting the sia controls)
            /// </summary>
            public System.Drawing.Font StandardFont
            {
                get
                {
                    // fall back, if user did not specify standard font
                    if(this.m_StandardFont == null)
                    {
                        // When no font was ever set, every resource shares the skin's standard
                        // font.
                        return ModulSiaSkin.StandardSkinFont;
                    }

                    return this.m_StandardFont;
                }
            }

            #endregion

            /// <summary>
            /// Sets the standard font
            /// </summary>
            public void SetFont(string fontName, float fontSizeMultiplicator)
            {
                m_fltFontSizeMultiplicator = fontSizeMultiplicator;

                // The base font is fixed at 10 pixels. The multiplicator scales only the
                // FontInformation sizes below, not this font.
                m_StandardFont = new Font(
                    fontName,
                    10f,
                    FontStyle.Regular,
                    GraphicsUnit.Pixel);

                // calculate font relevant sizes with font size multiplicator
                float multiplicator = m_fltFontSizeMultiplicator;
                // Each scaled size is rounded to an integer. For example, a default of 13 with a
                // multiplicator of 1.2 gives 15.6, which rounds to 16. Math.Round uses banker's
                // rounding, so 12.5 becomes 12.
                int HeaderSize = (int)Math.Round((ModulSiaSkin.DefaultHeaderSize * multiplicator));
                int ContentSize = (int)Math.Round((ModulSiaSkin.DefaultContentSize * multiplicator));
                int ButtonLabelSize = (int)Math.Round((ModulSiaSkin.DefaultButtonLabelSize * multiplicator));
                int ProgressHeaderSize = (int)Math.Round((ModulSiaSkin.DefaultProgressHeaderSize * multiplicator));
                int ProgressItemSize = (int)Math.Round((ModulSiaSkin.DefaultProgressItemSize * multiplicator));
                int ProgressSubItemSize = (int)Math.Round((ModulSiaSkin.DefaultProgressSubItemSize * multiplicator));

                // set font information
                this.FontInformation = new FontInformation(
                    fontName,
                    HeaderSize,
                    ContentSize,
                    ButtonLabelSize,
                    ProgressHeaderSize,
                    ProgressItemSize,
                    ProgressSubItemSize);
            }

            /// <summary>
            /// Add a resource item
            /// </summary>
            /// <param name="RessourceID">ID of the resource</param>
            /// <param name="RessourceValue">Content of the resource</param>
            /// <returns>true, Resource added; false, Resource allready exists</returns>
            public bool AddRessourceItem(int RessourceID, string RessourceValue)
            {
                SetContext("AddRessourceItem()");
                bool ret = false;

                // Duplicate IDs are refused, so the first value read for an ID is the one kept.
                if (!RessourceItems.ContainsKey(RessourceID))
                {
                    RessourceItems.Add(RessourceID, RessourceValue);
                    ret = true;
                }
                else
                {
                    RaiseLogMessage(LogMessageSeverity.Private, "Resource won't be added because ID is already present in the list: " + RessourceID);                    
                }

                RestoreContext();
                return ret;
            }
        }

        /// <summary>
        /// Default size of the header font
        /// </summary>
        public static int GetDefaultHeaderSize()
        {
            return ModulSiaSkin.DefaultHeaderSize;
        }

        /// <summary>
        /// Default size of the content font
        /// </summary>
        public static int GetDefaultContentSize()
        {
            return ModulSiaSkin.DefaultContentSize;
        }

        /// <summary>
        /// Default size of the button label font
        /// </summary>
        public static int GetDefaultButtonLabelSize()
        {
            return ModulSiaSkin.DefaultButtonLabelSize;
        }

        /// <summary>
        /// Default size of the progress header font
        /// </summary>
        public static int GetDefaultProgressHeaderSize()
        {
            return ModulSiaSkin.DefaultProgressHeaderSize;
        }

        /// <summary>
        /// Default size of the progress item font
        /// </summary>
        public static int GetDefaultProgressItemSize()
        {
            return ModulSiaSkin.DefaultProgressItemSize;
        }

        /// <summary>
        /// Default size of the progress sub item font
        /// </summary>
        public static int GetDefaultProgressSubItemSize()
        {
            return ModulSiaSkin.DefaultProgressSubItemSize;
        }

        /// <summary>
        /// Request a Keyword from the INI-File
        /// </summary>
        /// <param name="Key">Element or class IniDefinition.</param>
        /// <returns>The requestet value, string.empty if error.</returns>
        public string GetRessource(RessourceID Key)
        {
            return GetRessource(Key, false);
        }

        /// <summary>
        /// Request a Keyword from the Ressourc File. 
        /// See: Ressources.RessourceID
        /// </summary>
        /// <param name="Key">ID of the ressource requested, See: RessourceID</param>
        /// <param name="WithoutPreprocessing">When TRUE return a raw value. 
        ///                                    When FALSE the value is assembled with
        ///                                    regards to \r and \n within the ULF files</param>
        /// <returns>The requestet value, string.empty if error.</returns>
        public string GetRessource(RessourceID Key, bool WithoutPreprocessing)
        {
            return GetRessource(Key, WithoutPreprocessing, Installer.BundleProperties);
        }

        /// <summary>
        /// Request a Keyword from the Ressourc File for the specified Property Managers. 
        /// See: Ressources.RessourceID
        /// </summary>
        /// <param name="Key">ID of the ressource requested, See: RessourceID</param>
        /// <param name="WithoutPreprocessing">When TRUE return a raw value. 
        ///                                    When FALSE the value is assembled with
        ///                                    regards to \r and \n within the ULF files</param>
        /// <param name="propertyManager">The set of properties that should be decoded in the resource text.</param>
        /// <returns>The requestet value, string.empty if error.</returns>
        public string GetRessource(RessourceID Key, bool WithoutPreprocessing, PropertyList propertyManager)
        {
            SetContext("GetResource()");
            String Value = string.Empty;

            // This assumes a language was set with SetActualLanguageResource. When
            // m_ActualRessource is null, the lookup throws instead of returning empty.
            if (m_ActualRessource.RessourceItems.ContainsKey((int)Key) == true)
            {
                Value = m_ActualRessource.RessourceItems[(int)Key];

                if (WithoutPreprocessing == false)
                {
                    // The newline corrections run before the placeholders are resolved. Escaped
                    // "\n" sequences in property values inserted later are therefore left as they
                    // are.
                    Value = MakeNewLineCorrections(Value);
                }
            }
            else
            {
                RaiseLogMessage(LogMessageSeverity.Error, "Cannot find resource with key: " + Convert.ToInt64(Key) + " (" + Key + "). Check if your ULF files are up-to-date. Current language: " + m_ActualRessource.LanguageID); }

            RestoreContext();
            // Placeholders are resolved even when the key is missing. In that case the empty
            // string is passed to ResolvePlaceholders.
            if (propertyManager != null)
            {
                Value = propertyManager.ResolvePlaceholders(Value);
            }
            return Value;
        }

        /// <summary>
        /// Get the specified ressource for a special language
        /// </summary>
        /// <param name="Key">Ressource requested</param>
        /// <param name="LangID">Language requested</param>
        /// <returns>Value of ressource</returns>
        public string GetRessourceLocalized(RessourceID Key, int LangID)
        {
            return GetRessourceLocalized(Key, LangID, false);
        }

        /// <summary>
        /// Get the specified ressource for a special language
        /// </summary>
        /// <param name="Key">Ressource requested</param>
        /// <param name="LangID">Language requested</param>
        /// <param name="WithoutPreprocessing">When TRUE return a raw value. 
        ///                                    When FALSE the value is assembled with
        ///                                    regards to \r and \n within the ULF files</param>
        /// <returns>Value of ressource</returns>
        public string GetRessourceLocalized(RessourceID Key, int LangID, bool WithoutPreprocessing)
        {
            return GetRessourceLocalized(Key, LangID, WithoutPreprocessing, Installer.BundleProperties);
        }

        /// <summary>
        /// Get the specified ressource for a special language
        /// </summary>
        /// <param name="Key">Ressource requested</param>
        /// <param name="LangID">Language requested</param>
        /// <param name="WithoutPreprocessing">When TRUE return a raw value. 
        ///                                    When FALSE the value is assembled with
        ///                                    regards to \r and \n within the ULF files</param>
        /// <param name="propertyManager">The set of properties that should be decoded in the resource text.</param>
        /// <returns>Value of ressource</returns>
        public string GetRessourceLocalized(RessourceID Key, int LangID, bool WithoutPreprocessing, PropertyList propertyManager)
        {
            SetContext("GetRessourceLocalized()");
            string Value = string.Empty;
            Ressource Res = null;
            // Get the correct resource class for requested language
            foreach (Ressource Language in m_RessourceList)
            {
                if (Language.LanguageID == LangID)
                {
                    Res = Language;
                    break;
                }
            }

            // cannot find the resource, try the default language
            if (Res == null)
            {
                RaiseLogMessage(LogMessageSeverity.Error, "Cannot find resource class for LangID=" + LangID + ". Check if corresponding ULF file is present");

                // try to load default language
                foreach (Ressource Language in m_RessourceList)
                {
                    // The fallback here is the fixed ID 1033 (n_DefaultLanguage). The log message
                    // instead reports GetDefaultLanguage(), which may name a different configured
                    // language.
                    if (Language.LanguageID == n_DefaultLanguage)
                    {
                        RaiseLogMessage(LogMessageSeverity.Warning, "fall back to resource class for default LangID=" + GetDefaultLanguage());
                        Res = Language;
                        break;
                    }
                }
            }

            // When neither the requested language nor 1033 is loaded, Res stays null. The method
            // then logs an error and returns the empty string, after placeholder resolution.
            if (Res != null && Res.RessourceItems.ContainsKey((int)Key) == true)
            {
                Value = Res.RessourceItems[(int)Key];

                if (WithoutPreprocessing == false)
                {
                    Value = MakeNewLineCorrections(Value);
                }
            }
            else
            {
                RaiseLogMessage(LogMessageSeverity.Error, "Cannot find resource with key: " + Convert.ToInt64(Key) + " (" + Key + "). Check if your ULF files are up-to-date. Current language: " + (Res != null ? Res.LanguageID.ToString() : string.Empty));
            }

            RestoreContext();

            if (propertyManager != null)
            {
                Value = propertyManager.ResolvePlaceholders(Value);
            }
            return Value;
        }

        /// <summary>
        /// Get the specified ressource of the current setup language
        /// </summary>
        /// <param name="Key">Ressource requested</param>
        /// <returns>Value of ressource</returns>
        public string GetRessourceHeader(RessourceHeader Key)
        {
            try
            {
                // These reads throw a NullReferenceException when no language is active. The catch
                // turns that into a critical log entry and a null return.
                switch (Key)
                {
                    case RessourceHeader.LanguageID:
                        {
                            int LanguageID = m_ActualRessource.LanguageID;
                            return LanguageID.ToString();
                        }
                    case RessourceHeader.PrimLanguage:
                        {
                            int PrimLanguage = m_ActualRessource.PrimaryLanguage;
                            return PrimLanguage.ToString();
                        }
                    case RessourceHeader.SetupLanguageText:
                        {
                            return m_ActualRessource.Text;
                        }
                    case RessourceHeader.Version:
                        {
                            return m_ActualRessource.Version;
                        }

                    default:
                        {
                            return null;
                        }
                }
            }
            catch(Exception ex)
            {
                RaiseLogMessage(LogMessageSeverity.Critical, "Resources", "GetRessourceHeader", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Get the Header of a specified ressource ID
        /// </summary>
        /// <param name="Key">one of the header keywords</param>
        /// <param name="LangID">Language request</param>
        /// <returns>Value of the specified keyword</returns>
        public string GetRessourceHeaderLocalized(RessourceHeader Key, int LangID)
        {
            SetContext("GetRessourceHeaderLocalized()");
            string Value = string.Empty;
            Ressource Res = null;
            // Get the correct resource class for requested language
            foreach (Ressource Language in m_RessourceList)
            {
                if (Language.LanguageID == LangID)
                {
                    Res = Language;
                    break;
                }
            }

            // cannot find the resource, try the default language
            if (Res == null)
            {
                RaiseLogMessage(LogMessageSeverity.Error, "Cannot find resource class for LangID=" + LangID + ". Check if corresponding ULF file is present");

                // try to load default language
                foreach (Ressource Language in m_RessourceList)
                {
                    if (Language.LanguageID == n_DefaultLanguage)
                    {
                        RaiseLogMessage(LogMessageSeverity.Warning,"fall back to resource class for default LangID=" + GetDefaultLanguage());
                        Res = Language;
                        break;
                    }
                }
            }

            // Unlike GetRessourceHeader, this version returns an empty string rather than null,
            // both on failure and for unknown keys.
            if (Res != null)
            {
                try
                {
                    switch (Key)
                    {
                        case RessourceHeader.LanguageID:
                            Value = Res.LanguageID.ToString();
                            break;
                        case RessourceHeader.PrimLanguage:
                            Value = Res.PrimaryLanguage.ToString();
                            break;
                        case RessourceHeader.SetupLanguageText:
                            Value = Res.Text;
                            break;
                        case RessourceHeader.Version:
                            Value = Res.Version;
                            break;
                        default:
                            Value = string.Empty;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    RaiseLogMessage(LogMessageSeverity.Critical, "Resources", "GetRessourceHeader", ex.Message);
                }

            }
            else
            {
                RaiseLogMessage(LogMessageSeverity.Error, "Cannot find resource object for language=\"" + LangID.ToString() + "\" while searching for key=\"" + Key.ToString() + "\"");
            }

            RestoreContext();
            return Value;
        }

        /// <summary>
        /// Provides a new line for each \n in the string.
        /// </summary>
        /// <param name="unsafeLine">A line, that could contain \r\n or \n.</param>
        /// <returns>The new string with corrected new line characters.</returns>
        public static string MakeNewLineCorrections(string unsafeLine)
        {
            string result = unsafeLine;

            // Null and empty input are returned unchanged, so the method never throws on a missing
            // value.
            if (!string.IsNullOrEmpty(unsafeLine))
            {
                // The ULF texts hold the two-character escape sequences, not real line breaks.
                // "\\r\\n" must be replaced first; otherwise its "\\n" part would be replaced
                // alone and leave a stray "\\r".
                result = result.Replace("\\r\\n", System.Environment.NewLine);
                result = result.Replace("\\n", System.Environment.NewLine);
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Write Ressource string to file
        /// </summary>
        /// <param name="resourceDir">ressource directory</param>
        /// <returns>true=success, false=error</returns>
        public bool Write(String resourceDir)
        {
            bool Success = true;

            SetContext("Write()");

            try
            {
                // create ressource directory
                if (Directory.Exists(resourceDir) == false)
                {
                    Directory.CreateDirectory(resourceDir);
                }

                foreach (Ressource res in m_RessourceList)
                {
                    // The output file name is the bare language ID plus ".ulf", for example
                    // "1031.ulf". ReadULFFiles does not pick these names up.
                    string tmpFile = res.LanguageID.ToString() + ".ulf";
                    tmpFile = Path.Combine(resourceDir, tmpFile);

                    // delete existing file
                    if (File.Exists(tmpFile))
                    {
                        File.Delete(tmpFile);
                    }

                    using (StreamWriter writer = new StreamWriter(tmpFile, false))
                    {

                        // Write Header
                        writer.WriteLine("LanguageID=" + res.LanguageID.ToString());
                        writer.WriteLine("PrimLanguage=" + res.PrimaryLanguage.ToString());
                        writer.WriteLine("SetupLanguageText=" + res.Text);
                        writer.WriteLine("Version=" + res.Version);
                        // An empty line separates the header from the entries. When read back, it
                        // is removed by RemoveEmptyEntries.
                        writer.WriteLine(string.Empty);

                        foreach (int tmpKey in res.RessourceItems.Keys)
                        {
                            // Values are written as stored, so escaped newline sequences stay
                            // escaped. Font settings are not written, and a file read back uses
                            // the default font.
                            writer.WriteLine(String.Format("{0}={1}", tmpKey, res.RessourceItems[tmpKey]));
                        }

                    }
                }

                foreach (PICTURES tmpKey in m_PictureCache.Keys)
                {
                    Image tmpImage = m_PictureCache[tmpKey];
                    ImageFormat imageFormat = null;
                    String filePath = "";
                    // Enum values above 100 are saved as GIF and all others as PNG. With the
                    // current PICTURES values (1 to 5), every cached picture is written as PNG.
                    if (Convert.ToInt32(tmpKey) > 100)
                    {
                        imageFormat = ImageFormat.Gif;
                        filePath = Path.Combine(resourceDir, tmpKey.ToString() + ".gif");
                    }
                    else
                    {
                        imageFormat = ImageFormat.Png;
                        filePath = Path.Combine(resourceDir, tmpKey.ToString() + ".png");
                    }
                    FileInfo fileInfo = new FileInfo(filePath);
                    try
                    {
                        // A failed picture save marks the result as failed but does not stop the
                        // loop, so the remaining pictures are still written.
                        tmpImage.Save(filePath, imageFormat);
                    }
                    catch (ExternalException ex)
                    {
                        RaiseLogMessage(LogMessageSeverity.Private, "Error saving file: " + filePath + "; Details: " + ex.Message);
                        Success = false;
                    }
                }
            }
            catch (Exception ex)
            {
                RaiseLogMessage(LogMessageSeverity.Private, "Error saving ressources: " + ex.Message);
                Success = false;
            }

            RestoreContext();
            return Success;
        }

        /// <summary>
        /// Read Ressources from from the ressource directory
        /// </summary>
        /// <returns>true=loaded successfully, false=error</returns>
        public bool ReadULFFiles()
        {
            return ReadULFFiles(m_ReadDir);
        }

        /// <summary>
        /// Read Ressources from from the ressource directory
        /// </summary>
        /// <returns>true=loaded successfully, false=error</returns>
        public bool ReadULFFiles(string strReadDir)
        {
            // remember states
            bool bSuccess = true;

            SetContext("ReadULFFiles()");

            RaiseLogMessage(LogMessageSeverity.Information, "START Read Resources from: " + strReadDir);
            try
            {
                // A missing directory is reported as a warning and returns false. It does not
                // throw, so the caller decides whether to fall back.
                if (Directory.Exists(strReadDir) == false)
                {
                    RaiseLogMessage(LogMessageSeverity.Warning, "Resources directory not found: " + strReadDir);
                    bSuccess = false;
                }
                else
                {
                    // first read all ressource files
                    string[] RessourceList = System.IO.Directory.GetFiles(strReadDir, "SIA2_*.ulf", SearchOption.TopDirectoryOnly);

                    if (RessourceList.Length == 0)
                    {
                        RaiseLogMessage(LogMessageSeverity.Warning, "No resources could be found on path=" + strReadDir);
                        bSuccess = false;
                    }
                    else
                    {
                        RaiseLogMessage(LogMessageSeverity.DebugMore, "ULF files found: " + RessourceList.Length);

                        // remember ulf files which are read
                        m_ULFFilesList.AddRange(RessourceList);

                        foreach (string RessourcePath in RessourceList)
                        {
                            // Reading stops at the first file that fails to load, so files later
                            // in the list are never added. Files loaded before the failure stay in
                            // m_RessourceList.
                            if (AddRessource(RessourcePath, File.ReadAllText(RessourcePath)) == false)
                            {
                                bSuccess = false;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RaiseLogMessage(ex);
                bSuccess = false;
            }

            RaiseLogMessage(LogMessageSeverity.DebugMore, "END Read Resources");

            RestoreContext();
            return bSuccess;
        }

        /// <summary>
        /// Loads the List of Ressources
        /// </summary>
        /// <param name="RessourceValue">Loaded file</param>
        /// <returns>true, if Ressources are loaded; false, if Error</returns>
        private bool AddRessource(string RessourcePath, string RessourceValue)
        {
            string[] fileLines = null;
            string[] lineContent = null;
            Ressource Res = new Ressource();
            CompareVersion comp = new CompareVersion();
            // flag if ressource has been successfully added
            bool bSuccess = false;
            // default font for SIA
            string fontName = ModulSiaSkin.FontName;
            // default font size multiplicator for SIA
            float fontSizeMultiplicator = 1.0f;            

            try
            {
                SetContext("AddRessource()");

                if (String.IsNullOrEmpty(RessourceValue) == false)
                {
                    // Split into lines
                    fileLines = RessourceValue.Split(new string[] {Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries);

                    for (int i = 0; i <= fileLines.GetUpperBound(0); i++)
                    {
                        string fileLine = fileLines[i];
                        // Is a comment
                        if (String.IsNullOrEmpty(fileLine) == false && fileLine.StartsWith(";", StringComparison.OrdinalIgnoreCase) == false)
                        {
                            // The split is limited to 2 parts, so a value may itself contain '='.
                            // For example, "105=a=b" stores "a=b" under key 105.
                            lineContent = fileLine.Split(new char[] { '=' }, 2);

                            if (lineContent.Length == 2)
                            {
                                // Keys are matched case-sensitively and without trimming.
                                // "LanguageID " with a trailing space falls through to the numeric
                                // branch, fails int.TryParse, and is ignored.
                                switch (lineContent[0])
                                {
                                    case "LanguageID":
                                        // Convert.ToInt32 throws on a non-numeric header. The
                                        // catch below then rejects the whole file and reports
                                        // failure.
                                        Res.LanguageID = Convert.ToInt32(lineContent[1]);
                                        break;
                                    case "PrimLanguage":
                                        Res.PrimaryLanguage = Convert.ToInt32(lineContent[1]);
                                        break;
                                    case "SetupLanguageText":
                                        Res.Text = lineContent[1];
                                        break;
                                    case "Version":
                                        Res.Version = lineContent[1];
                                        break;
                                    case "FontSizeMultiplicator":
                                        // The invariant culture is required so that "1.2" parses
                                        // the same way on systems whose decimal separator is a
                                        // comma.
                                        fontSizeMultiplicator = Convert.ToSingle(lineContent[1], NumberFormatInfo.InvariantInfo);
                                        break;
                                    case "FontName":
                                        fontName = lineContent[1];
                                        break;
                                    default:
                                        // Entries with an empty value are skipped without a log
                                        // entry. A text that is present but blank therefore
                                        // behaves as missing, and GetRessource logs an error for
                                        // it.
                                        if (String.IsNullOrEmpty(lineContent[1]) == false)
                                        {
                                            int i_ContentId = 0;
                                            if (int.TryParse(lineContent[0], out i_ContentId) == true)
                                            {
                                                // When a key repeats, the first occurrence is kept.
                                                // AddRessourceItem refuses the later one and only
                                                // logs it.
                                                Res.AddRessourceItem(i_ContentId, lineContent[1]);
                                            }
                                            else
                                            {
                                                RaiseLogMessage(LogMessageSeverity.Debug,"Ignoring resource line because of wrong format: " + fileLine );
                                            }
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                RaiseLogMessage(LogMessageSeverity.Debug, "Ignoring resource line because of wrong format: " + fileLine);
                            }
                        }
                    }

                    if (comp.Compare(this.m_Version, Res.Version, CompareVersion.eCompareFile.EqualSmaller) == true)
                    {
                        // set loaded FontName and FontSize
                        Res.SetFont(fontName, fontSizeMultiplicator);
                        RaiseLogMessage(RessourcePath + " - Successfully read. ULF Version: " + Res.Version);
                        m_RessourceList.Add(Res);
                        bSuccess = true;
                    }
                    else
                    {
                        RaiseLogMessage(LogMessageSeverity.Warning, RessourcePath + " - ULF file version incompability. ULF Version: " + Res.Version + "; SIA ULF Version: " + m_Version);
                    }
                }
                else
                {
                    RaiseLogMessage(RessourcePath + " - Resource is empty");
                }
            }
            catch (Exception ex)
            {
                RaiseLogMessage(ex);
            }

            RestoreContext();
            return bSuccess;
        }

        /// <summary>
        /// Locates a ressource version
        /// </summary>
        /// <param name="LanguageID">Language ID (HEX 0XXX)</param>
        private bool FindLanguageResource(long LanguageID)
        {
            foreach (Ressource Language in m_RessourceList)
            {
                if (Language.LanguageID == LanguageID)
                {
                    return true;
                }
            }

            RaiseLogMessage(LogMessageSeverity.Private, "FindLanguageResource", "No resources found. LanguageID", LanguageID.ToString());
            return false;
        }

        /// <summary>
        /// Finds the languageID of the same primary language
        /// </summary>
        /// <param name="LanguageID">Specific Language ID</param>
        /// <returns>LanguageID of the primary; -1 if failed (primary language)</returns>
        private int FindPrimaryLanguage(int LanguageID)
        {
            int PrimaryLanguageNr = 0;

            // The primary language number is the low byte of the language ID. For example, 1031 is
            // 0x0407, and 0x0407 & 0xFF gives 7. Any loaded resource whose PrimaryLanguage equals
            // 7 matches, whatever its full language ID is.
            PrimaryLanguageNr = LanguageID & 0xFF;

            RaiseLogMessage(LogMessageSeverity.Warning, "PrimaryLanguage", PrimaryLanguageNr.ToString(), "");

            // The first match in load order wins. The order comes from Directory.GetFiles in
            // ReadULFFiles, so when several resources share a primary language, the chosen one
            // depends on that order.
            foreach (Ressource Language in m_RessourceList)
            {
                if (Language.PrimaryLanguage == PrimaryLanguageNr)
                {
                    RaiseLogMessage(LogMessageSeverity.Warning, "PrimaryLanguage", "found Language", Language.LanguageID.ToString());
                    return Language.LanguageID;
                }
            }

            // -1 means no loaded resource shares the primary language. GetUserLanguageID checks
            // for this value and falls back to GetDefaultLanguage.
            return -1;
        }

        private int GetDefaultLanguage()
        {
            // try to reading default language from SiaX.ini
            SiaIni siaXini = Installer.Parameterization.SiaIniInstance;
            // The value stays -1 when there is no ini or no setup-language section. In that case
            // the loop below cannot match, and the first loaded resource is used.
            int defaultLanguageId = -1;
            if (siaXini != null &&
                siaXini.ContainsSection(SiaIni.Definition.DialogSetupLanguage.Empty.SectionName))
            {
                // read from OS first
                int osLanguageId = Convert.ToInt32(Installer.GlobalProperties[WellKnownProperty.OsLanguageUi.FriendlyName].Value);
                // The OS UI language is passed as the fallback value for the ini lookup. If the
                // setup-language section exists but has no default entry, the OS language becomes
                // the candidate default.
                defaultLanguageId = siaXini
                    .ReadSectionValue(SiaIni.Definition.DialogSetupLanguage.DefaultLanguage, osLanguageId);
            }

            // take the configured language if it is present in the ulf directory
            foreach (Ressource Language in m_RessourceList)
            {
                if (Language.LanguageID == defaultLanguageId)
                {
                    return Language.LanguageID;
                }
            }

            // still no hit? then use first language in list, or the default language if none is loaded
            return (m_RessourceList.Count > 0) ? m_RessourceList[0].LanguageID : n_DefaultLanguage;
        }

        #endregion

        #region AccessFunction

        #region iniprops
        /// <summary>
        /// Language ID of the default language (english)
        /// </summary>
        public const int n_DefaultLanguage = 1033;

        #endregion

        /// <summary>
        /// Languages supported by the setup, in the configured setup language order
        /// </summary>
        public List<int> SupportedLanguages
        {
            get
            {
                SetContext("SupportedLanguages_Get()");

                // The list is built once and cached. Languages loaded or configured later are not
                // reflected until m_SupportedLanguages is reset.
                if (m_SupportedLanguages == null)
                {
                    m_SupportedLanguages = new List<int>();
                    List<int> availableLanguages = new List<int>();
                    string languageOrder = null;
                    bool useDefaultOrder = false;

                    if (Installer.Parameterization != null)
                    {
                        languageOrder = Installer.Parameterization.SetupLanguageOrder;
                    }

                    // no order configured, use the default order
                    if (string.IsNullOrEmpty(languageOrder))
                    {
                        // This built-in order places 1033 first, matching n_DefaultLanguage.
                        // Entries with no loaded ULF file are skipped.
                        languageOrder = "1033;1031;2052;1036;3082;1040;1028;1041;1042;1046;1049";
                        useDefaultOrder = true;
                    }

                    foreach (Ressource res in m_RessourceList)
                    {
                        availableLanguages.Add(res.LanguageID);
                    }

                    // Entries that are not numbers, or that have no loaded resource, are dropped
                    // silently. For example, "1031;abc;9999" yields only 1031, if 1031 is loaded.
                    foreach (string languageText in languageOrder.Split(new char[] { ';' }))
                    {
                        int languageId;
                        // Contains is checked against the loaded languages but not against
                        // m_SupportedLanguages. A configured order that repeats an ID therefore
                        // lists it twice.
                        if (int.TryParse(languageText, out languageId) && availableLanguages.Contains(languageId))
                        {
                            m_SupportedLanguages.Add(languageId);
                        }
                    }

                    // with the default order, all languages found are supported
                    if (useDefaultOrder)
                    {
                        foreach (int languageId in availableLanguages)
                        {
                            if (!m_SupportedLanguages.Contains(languageId))
                            {
                                m_SupportedLanguages.Add(languageId);
                            }
                        }
                    }
                }

                RestoreContext();
                return m_SupportedLanguages;
            }
        }

        /// <summary>
        /// Returns the List of Ressources
        /// </summary>
        /// <returns></returns>
        public List<Ressource> RessourceList
        {
            get { return m_RessourceList; }
        }
        public int GetUserLanguageID()
        {            
            int UserLanguageID = 0;

            // get the actual userinterface language
            UserLanguageID = GetUserDefaultUILanguage();

            List<int> supportedLanguages = SupportedLanguages;
            if (supportedLanguages != null)
            {
                // A language that the system reports but that is missing from SupportedLanguages
                // is replaced by the configured default before any resource lookup happens. As a
                // result, an unsupported language never reaches the primary-language search.
                if (supportedLanguages.Contains(UserLanguageID) == false)
                {
                    UserLanguageID = GetDefaultLanguage();
                }
            }

            // check if resource language is available on system            
            if (FindLanguageResource(UserLanguageID) == false)
            {
                // no fuzzy search for subnational language
                UserLanguageID = FindPrimaryLanguage(UserLanguageID);

                // The default is used only when neither the exact language nor any language with
                // the same primary number is loaded.
                if (UserLanguageID == -1)
                {
                    UserLanguageID = GetDefaultLanguage();
                    RaiseLogMessage(LogMessageSeverity.Warning, "LanguageResource", "don't found", "Default UserLanguage: " + UserLanguageID);
                }
            }

            return UserLanguageID;
        }

        /// <summary>
        /// With this function, it is possible to set all necessary resources
        /// for a language.
        /// </summary>
        /// <param name="LanguageID">Language ID represents the language to load</param>
        /// <returns>true=successfully set resources for language, false=some error occurred</returns>
        public bool SetActualLanguageResource(int LanguageID)
        {
            SetContext("SetResourcesLanguage()");

            // remeberer for correctly set resource
            bool bSuccess = false;

            // remember safe ressource
            Ressource safeRessource = null;

            if (m_RessourceList == null || m_RessourceList.Count == 0)
            {
                RaiseLogMessage(LogMessageSeverity.Critical, "There could no ressource be found!");
                RestoreContext();
                return false;
            }

            // The loop stops at the requested language. When it is found, safeRessource is never
            // used. When it is not found, safeRessource ends as the 1033 resource if one exists,
            // otherwise as the first one in the list.
            foreach (Ressource tmpRes in m_RessourceList)
            {
                // remember first element as safe ressource
                if (safeRessource == null)
                {
                    safeRessource = tmpRes;
                }

                // if there is a default language res, remember it as safe ressource
                if (tmpRes.LanguageID == n_DefaultLanguage)
                {
                    safeRessource = tmpRes;
                }

                // if we found the requested language, try to set it otherwise continue searching
                if (tmpRes.LanguageID == LanguageID)
                {
                    m_ActualRessource = tmpRes;
                    bSuccess = true;
                    break;
                }
            }

            // there was no ressource set on exit, we fall back
            if (bSuccess == false)
            {
                RaiseLogMessage(LogMessageSeverity.Warning, string.Format("The language resource for language \"{0}\" could not be found!", LanguageID));

                // A failed switch keeps the previously active language. The safe resource is
                // applied only when no language was ever set, so a later bad ID never resets to
                // English.
                if (m_ActualRessource != null)
                {
                    RaiseLogMessage(LogMessageSeverity.Warning, string.Format("The language ressource is still language \"{0}\"", m_ActualRessource.LanguageID));
                }
                else
                {
                    m_ActualRessource = safeRessource;
                    RaiseLogMessage(LogMessageSeverity.Warning, string.Format("The language ressource will be set to fallback language \"{0}\"", m_ActualRessource.LanguageID));
                }
            }

            RestoreContext();
            // This returns false even when a fallback resource was applied. Callers can tell an
            // exact match from a fallback, but not whether any resource is active.
            return bSuccess;
        }

        /// <summary>
        /// Gets the actual languageid
        /// </summary>
        /// <returns>ACTUAL LANID</returns>
        public int GetActualLanguageID()
        {
            // Before any language resource is set, the installer's setup language is reported
            // instead.
            if (m_ActualRessource != null)
            {
                return m_ActualRessource.LanguageID;
            }
            else
            {
                return Installer.SetupLanguageId;
            }
        }

        #region LangID-Access

        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int GetUserDefaultLangID();

        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int GetUserDefaultUILanguage();

        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int GetSystemDefaultUILanguage();

        #endregion
        #region LanguageID

        /// <summary>
        /// Maps a 4-Digit LanguageID to the form A-Z.
        /// </summary>
        /// <returns>LanguageID (A-Z)</returns>
        public string GetActualLanguageIDClassic()
        {
            switch (GetActualLanguageID())
            {
                case 0x0407:
                    return "A";
                case 0x0409:
                    return "B";
                case 0x040C:
                    return "C";
                case 0x040A:
                    return "D";
                case 0x0410:
                    return "E";
                case 0x0419:
                    return "F";
                case 0x0816:
                    return "G";
                case 0x041D:
                    return "H";
                case 0x0411:
                    return "J";
                case 0x0804:
                    return "K";
                case 0x041F:
                    return "L";
                case 0x0406:
                    return "M";
                case 0x0414:
                    return "N";
                case 0x0405:
                    return "O";
                case 0x0404:
                    return "P";
                case 0x0412:
                    return "Q";
            }

            return "X";
        }

        #endregion
        #region ProgressSizeMultiplicator

        /// <summary>
        /// Gets the size multiplicator based upon the language's FontSizeMultiplicator setting.
        /// </summary>
        /// <returns>returns the multiplicator</returns>
        public float GetFontSizeMultiplicator()
        {
            // This assumes an active language. Unlike GetFontInformation, it has no null check.
            return m_ActualRessource.FontSizeMultiplicator;
        }
        #endregion

        /// <summary>
        /// Gets the information about font and font sizes
        /// for all setup controls
        /// </summary>
        /// <returns></returns>
        public FontInformation GetFontInformation()
        {
            // Returns null when no language is active.
            return (m_ActualRessource != null) ? m_ActualRessource.FontInformation : null;
        }

        /// <summary>
        /// Resource values of the current selected setup language. This class
        /// has to be set correctly. Use SetActualLanguageResource().
        /// To get values, use the Get... function.
        /// </summary>
        private Ressource m_ActualRessource;

        #region Fonts for controls

        /// <summary>
        /// All setup controls use this font, customer can change this font by using the
        /// ULF files
        /// </summary>
        /// <returns></returns>
        public System.Drawing.Font GetAcutalStandardFont()
        {
            // When no ULF resource is active, the skin font is used.
            if (m_ActualRessource != null)
            {
                return m_ActualRessource.StandardFont;
            }

            // fall back, if there is no ressource file at all
            return ModulSiaSkin.StandardSkinFont;
        }
        #endregion


        /// <summary>
        /// This method reads in the static pictures
        /// e.g. SplashPicture, Picture for setup left-hand-side
        /// </summary>
        /// <param name="resPath">primary path</param>
        /// <param name="resPathFallback">secondary path which is considered if file has not been found in primary path</param>
        /// <returns>true, if the installer is initialized</returns>
        private bool ReadSiaImages(string resPath, string resPathFallback)
        {
            SetContext("ReadSiaImages()");

            // Pictures are not loaded before the installer is initialized. m_bSiaPicturesLoaded
            // stays false in that case, so GetCachedImage retries on its next call.
            if (false == Installer.IsInitialized)
            {
                RaiseLogMessage(LogMessageSeverity.Critical, "Installer not initialized - could not load images");
                return false;
            }

            // Each picture is looked up in a fixed order: the primary folder, then the fallback
            // folder, then the embedded resource. The first image found wins, and later sources
            // are not tried.
            foreach (PICTURES key in Enum.GetValues(typeof(PICTURES)))
            {
                Image resImg = null;

                string tmpPictureName = key.ToString() + ".png";

                // load picture from path (primary)
                if (Directory.Exists(resPath))
                {
                    string file = Path.Combine(resPath, tmpPictureName);
                    resImg = LoadPictureFromPath(file, false);
                }

                /* we only use the implementation from the fallback dir if there is none within the ressources dir */
                if ((null == resImg) && (Directory.Exists(resPathFallback)))
                {
                    string file = Path.Combine(resPathFallback, tmpPictureName);
                    resImg = LoadPictureFromPath(file, false);
                }
                // load default version from ressources file which has been generated into sia binary
                if (null == resImg)
                {
                    resImg = LoadPictureFromEmbeddedResource(tmpPictureName, false);
                }

                // sanity check: add to cache
                if (resImg != null)
                {
                    // The cache keeps the first image per key, so calling this method again does
                    // not replace pictures already loaded.
                    if (m_PictureCache.ContainsKey(key) == false)
                    {
                        m_PictureCache.Add(key, resImg);
                        // The flag is set once any picture has been cached. A partial load
                        // therefore still counts as loaded, and missing pictures are not retried.
                        m_bSiaPicturesLoaded = true;
                        RaiseLogMessage(LogMessageSeverity.DebugMore, String.Format("Picture added to cache. Key: {0}", key));
                    }
                }
                else
                {
                    RaiseLogMessage(LogMessageSeverity.Error, String.Format("Mandatory picture resource is not found: key=\"{0}\"", key));
                }
            }
            RestoreContext();
            return true;
        }

        /// <summary>
        /// This Method reads in the Billboard-Pictures
        /// </summary>
        /// <param name="ResourceDirectory">Directory where the Pictures are located.</param>
        /// <remarks> 
        /// Classic RC Path:
        /// Ressources/LANGUAGEID/Billboards/*.GIF
        /// Ressources/1033/Billboards/*.GIF
        /// Ressources/Billboards/*.GIF
        /// 
        /// Tail/SIA/RCache Path:
        /// Microsoft/Automation/SIAx.0/4.1.0100.016/Ressources/LANGUAGEID/Billboards/*.GIF
        /// Microsoft/Automation/SIAx.0/4.1.0100.016/Ressources/1033/Billboards/*.GIF
        /// Microsoft/Automation/SIAx.0/4.1.0100.016/Ressources/Billboards/*.GIF
        /// </remarks>
        private void ReadBillboardImages(string ResourceDirectory, List<string> resourceDirsOptional)
        {
            SetContext("ReadBillboardImages()");

            // Folders are searched in this order: optional directories, Billboards\<setup
            // language>, Billboards, then Billboards\1033.
            string BillboardsDirLocation = Path.Combine(ResourceDirectory, s_BillboardsDir);
            string BillboardsDirLangLocation = Path.Combine(BillboardsDirLocation, Installer.SetupLanguageId.ToString());
            string BillboardsDirEnLocation = Path.Combine(BillboardsDirLocation, n_DefaultLanguage.ToString()); // english is default

            // Set flag that at least one load procedure has been executed
            m_bBillboardsLoaded = true;

            RaiseLogMessage(LogMessageSeverity.Warning, String.Format("Start read billboard images. Current setup language: \"{0}\"",Installer.SetupLanguageId.ToString()));
            // The billboard cache is replaced, not merged. A repeated call therefore starts from
            // an empty set.
            m_BillboardCache = new Dictionary<BILLBOARDS, Image>();

            // try to add billboards from definend resource directories
            // e.g. -resourceDir x:\path\to\exta -managedMediaDir y:\path\to\install\all
            //         -> x:\path\to\exta\Billboards
            //         -> y:\path\to\install\all\Billboards
            if (resourceDirsOptional != null)
            {
                foreach (string resourceDirOptional in resourceDirsOptional)
                {
                    string biillboardDirPath = Path.Combine(resourceDirOptional, s_BillboardsDir);
                    RaiseLogMessage(LogMessageSeverity.Warning, String.Format("Try to load billboards into cache from additional billboard directory=\"{0}\"",biillboardDirPath));

                    // The cache root is removed from the path, so the remaining relative path can
                    // be compared with the setup language ID. Only optional directories whose
                    // relative path starts with that language ID are used.
                    String localPath = biillboardDirPath.Replace(Installer.SiaEnvironment.SiaTbRCachePath, "");// indirectly including instance special path
                    localPath = localPath.TrimStart(new char[] { '\\' });
                    // This is a plain prefix test on the number's text. For example, language 103
                    // would also match a path starting with "1033".
                    if (localPath.StartsWith(Installer.SetupLanguageId.ToString()))
                    {
                        // iteratively add missing billboards from other directories
                        AddBillboardImagesToCacheFrom(biillboardDirPath);
                    }
                }
            }

            // only when we haven't read in any from ressources add to cache
            if (m_BillboardCache.Count == 0)
            {
                RaiseLogMessage(LogMessageSeverity.Warning, String.Format("Try to load billboards into cache from billboard LCID directory=\"{0}\"",BillboardsDirLangLocation));
                // iteratively add missing billboards from other directories
                AddBillboardImagesToCacheFrom(BillboardsDirLangLocation);
            }

            // only when we still haven't read in any from ressources add to cache
            if (m_BillboardCache.Count == 0)
            {
                RaiseLogMessage(LogMessageSeverity.Warning, String.Format("Try to load billboards into cache from default billboard directory=\"{0}\"", BillboardsDirLocation));
                // iteratively add missing billboards from other directories
                AddBillboardImagesToCacheFrom(BillboardsDirLocation);
            }

            // only when we still have not set up, use english resource
            if (m_BillboardCache.Count == 0)
            {
                RaiseLogMessage(LogMessageSeverity.Warning, String.Format("Try to load billboards into cache from english billboard directory=\"{0}\"", BillboardsDirEnLocation));
                // iteratively add missing billboards from other directories
                AddBillboardImagesToCacheFrom(BillboardsDirEnLocation);
            }

            // write result
            if (m_BillboardCache.Count != 0)
            {
                RaiseLogMessage(LogMessageSeverity.Warning, String.Format("Some valid billboards found and read from ressource directory: \"{0}\"", BillboardsDirLocation));
            }
            else
            {
                RaiseLogMessage(LogMessageSeverity.Warning, String.Format("No valid billboards found in ressource directory: \"{0}\"", BillboardsDirLocation));
            }

            RestoreContext();
        }

        private void AddBillboardImagesToCacheFrom(string BillboardsDirectory)
        {
            if (Directory.Exists(BillboardsDirectory))
            {
                foreach (BILLBOARDS key in Enum.GetValues(typeof(BILLBOARDS)))
                {

                    // format outfile name: BILLBOARDS.Billboard_X.gif
                    string tmpPictureName = key.ToString() + ".gif";

                    string billboardFullPath = Path.Combine(BillboardsDirectory, tmpPictureName);

                    Image tmpGif = LoadPictureFromPath(billboardFullPath, true);

                    // Within one folder every enum key is tried, including Billboard_End, and an
                    // earlier folder's image is never replaced. A missing file leaves a gap
                    // without stopping the loop.
                    if ((tmpGif != null) && (false == m_BillboardCache.ContainsKey(key)))
                    {
                        m_BillboardCache.Add(key, tmpGif);
                        RaiseLogMessage(String.Format(" Billboard added to cache: \"{0}\"", billboardFullPath));
                    }
                }
                // This reports the whole cache being empty, not just this folder. After earlier
                // folders supplied images, this message is never logged for an empty folder.
                if (m_BillboardCache.Count == 0)
                {
                    RaiseLogMessage(String.Format(" No valid billboard found in directory: \"{0}\"", BillboardsDirectory));
                }
            }
            else
            {
                RaiseLogMessage(String.Format(" Billboard directory is not present: \"{0}\"", BillboardsDirectory));
            }

        }

        /// <summary>
        /// Loads the static pictures from the ressource directories.
        /// </summary>
        public bool ReadSiaImages()
        {
            return ReadSiaImages(m_ReadDir, m_ReadDirFallBack);
        }

        public Image GetCachedImage(PICTURES pictureKey)
        {
            SetContext("GetCachedImage()");

            Image pictureImage = null;

            // If the Load-Procedure was never called, call it.
            if (false == m_bSiaPicturesLoaded)
            {
                ReadSiaImages(m_ReadDir,m_ReadDirFallBack);
            }

            // Return the Cached Picture.
            if (m_PictureCache.ContainsKey(pictureKey))
            {
                pictureImage = m_PictureCache[pictureKey];
            }

            // Sanity Check, If we have not found the Picture... Warn the User
            else
            {
                RaiseLogMessage(LogMessageSeverity.Private, "Requestet picture not found in cache: " + pictureKey.ToString());
            }

            RestoreContext();
            return pictureImage;
        }

        public Image GetCachedBillboardImage(BILLBOARDS pictureKey)
        {
            SetContext("GetCachedBillboardImage()");

            Image pictureImage = null;
            int Language = Installer.SetupLanguageId;

            // The billboards are loaded lazily from the environment's resource directories on the
            // first request.
            if (false == m_bBillboardsLoaded)
            {
                ReadBillboardImages(Installer.SiaEnvironment.ResourcesDir, Installer.SiaEnvironment.ResourcesDirOptional);
            }

            if (m_BillboardCache.ContainsKey(pictureKey))
            {
                pictureImage = m_BillboardCache[pictureKey];
            }
            else
            {
                RaiseLogMessage(LogMessageSeverity.Private, "Requested picture not found in cache: " + pictureKey.ToString());
            }

            RestoreContext();
            return pictureImage;
        }

        /// <summary>
        /// The double-checked test lets callers skip the lock once the instance exists. The second
        /// check inside the lock stops two racing threads from each creating an instance.
        /// </summary>
        public static Ressources GetInstance()
        {
            //  Double-check locking singleton pattern
            if (uniqueInstance == null)
            {
                lock (syncLock) // No other thread can execute this section of code at this time...
                {
                    if (uniqueInstance == null)
                    {
                        uniqueInstance = new Ressources();
                    }
                }
            }

            return uniqueInstance;
        }
        #endregion

        #region BillboardNames
        /// <summary>
        /// Values start above 100, so they never overlap the PICTURES values. Billboard_End is also
        /// looked up as a file.
        /// </summary>
        public enum BILLBOARDS
        {
            Billboard_1 = 101,
            Billboard_2 = 102,
            Billboard_3 = 103,
            Billboard_4 = 104,
            Billboard_5 = 105,
            Billboard_6 = 106,
            Billboard_7 = 107,
            Billboard_8 = 108,
            Billboard_9 = 109,
            Billboard_10 = 110,
            Billboard_11 = 111,
            Billboard_12 = 112,
            Billboard_13 = 113,
            Billboard_14 = 114,
            Billboard_15 = 115,
            Billboard_16 = 116,
            Billboard_17 = 117,
            Billboard_18 = 118,
            Billboard_19 = 119,
            Billboard_20 = 120,
            Billboard_21 = 121,
            Billboard_22 = 122,
            Billboard_23 = 123,
            Billboard_24 = 124,
            Billboard_25 = 125,
            Billboard_End = 126
        }

        public const string s_BillboardsDir = "Billboards";
        /// <summary>
        /// Gets the ARP icon.
        /// ARP icon is either loaded from a file or defaults take the on delivered with SIA
        /// </summary>
        /// <returns></returns>
        public Icon GetARPIcon()
        {
            SetContext("GetARPIcon()");

            // load the icon of location only once
            if (m_ARPIconCache == null)
            {
                // load from location parameter
                if (Directory.Exists(m_ReadDir))
                {
                    // The customized icon is named after the last segment of the folder, for
                    // example "<dir>\Foo\Foo.ico". It takes priority over ARP.ico in the same
                    // folder.
                    string customizedIconPath = string.Format("{0}.ico", Path.GetFileNameWithoutExtension(m_ReadDir));
                    string iconPath = Path.Combine(m_ReadDir, customizedIconPath);

                    // check optional customized version
                    if (File.Exists(iconPath))
                    {
                        m_ARPIconCache = new Icon(iconPath);
                        RaiseLogMessage(LogMessageSeverity.Private, "Customized ARP Icon found in : " + iconPath);
                    }

                    // check required standard version
                    if (m_ARPIconCache == null)
                    {
                        iconPath = Path.Combine(m_ReadDir, "ARP.ico");
                        if (File.Exists(iconPath))
                        {
                            m_ARPIconCache = new Icon(iconPath);
                            RaiseLogMessage(LogMessageSeverity.Private, "Standard ARP Icon found in : " + iconPath);
                        }
                    }
                }

                // load from alternative location parameter
                if (Directory.Exists(m_ReadDirFallBack))
                {
                    string customizedIconPath = string.Format("{0}.ico", Path.GetFileNameWithoutExtension(m_ReadDirFallBack));
                    string iconPath = Path.Combine(m_ReadDirFallBack, customizedIconPath);

                    // check optional customized version
                    if (m_ARPIconCache == null && File.Exists(iconPath))
                    {
                        m_ARPIconCache = new Icon(iconPath);
                        RaiseLogMessage(LogMessageSeverity.Private, "Customized ARP Icon found in : " + iconPath);
                    }

                    // check required standard version
                    if (m_ARPIconCache == null)
                    {
                        iconPath = Path.Combine(m_ReadDirFallBack, "ARP.ico");
                        if (File.Exists(iconPath))
                        {
                            m_ARPIconCache = new Icon(iconPath);
                            RaiseLogMessage(LogMessageSeverity.Private, "Customized ARP Icon found in : " + iconPath);
                        }
                    }
                }

                // fall back: as default take the SIA compiled in icon
                if (m_ARPIconCache == null)
                {
                    m_ARPIconCache = Resources.ARP;
                    RaiseLogMessage(LogMessageSeverity.Private, "Set default embedded ARP Icon");
                }
            }
            RestoreContext();
            return m_ARPIconCache;
        }        
        
        /// <summary>
        /// Load picture from specified path
        /// </summary>
        /// <param name="pathToPicture">full path to picture</param>
        /// <param name="checkAnimation">If this flag is set to TRUE we make a basic check if the pictures is animated.
        /// Some GIFs are corrupt and cause lots of exceptions written in the log files. There for every GIF
        /// that does not comform will be skippend while reading in.</param>
        /// <returns>Image</returns>
        private Image LoadPictureFromPath(string pathToPicture, bool checkAnimation)
        {
            // remember    
            Image retImg = null;

            try
            {
                if (File.Exists(pathToPicture))
                {
                    // read ressource file as byte array
                    byte[] pictureFromFile = File.ReadAllBytes(pathToPicture);
                    // create memory stream for this byte array
                    MemoryStream memStream = new MemoryStream(pictureFromFile);
                    retImg = Image.FromStream(memStream);
                    RaiseLogMessage(LogMessageSeverity.Debug, String.Format("Picture from path succesfully loaded: \"{0}\"", pathToPicture));

                    // check if present picture is animated, if implemented kind of security feature
                    // for certain cases when image is corrupt
                    if (checkAnimation)
                    {
                        retImg = CheckAnimation(retImg);
                        if (null == retImg)
                        {
                            RaiseLogMessage(LogMessageSeverity.Debug, String.Format("Picture from path can not be animated and will be ignored: \"{0}\"", pathToPicture));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RaiseLogMessage(LogMessageSeverity.Debug, String.Format("Could not load picture from path: \"{0}\"", pathToPicture));
                RaiseLogMessage(LogMessageSeverity.Debug, String.Format("Exception occured: {0}", ex.Message));
            }

            return retImg;
        }

        /// <summary>
        /// Load picture from embedded resources
        /// </summary>
        /// <param name="pictureName">name of picture resource</param>
        /// <param name="checkAnimation">If this flag is set to TRUE we make a basic check if the pictures is animated.
        /// Some GIFs are corrupt and cause lots of exceptions written in the log files. There for every GIF
        /// that does not comform will be skippend while reading in.</param>
        /// <returns>Image</returns>
        private Image LoadPictureFromEmbeddedResource(string pictureName, bool checkAnimation)
        {
            if (String.IsNullOrEmpty(pictureName))
            {
                return null;
            }

            // remember    
            Image retImg = null;

            // Get the embedded resources as stream
            string pictureFullName = "Siemens.Automation.Setup.Sia.Gui.Resources.Embedded." + pictureName;

            try
            {
                Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                //assembly is null if sia assembly is not accessible for reflection
                //this is the case during injection tests                
                if (assembly != null)
                {
                    Stream pictureStream = assembly.GetManifestResourceStream(pictureFullName);

                    // picture has been found
                    if (pictureStream != null)
                    {
                        retImg = Image.FromStream(pictureStream);
                        RaiseLogMessage(LogMessageSeverity.Debug, String.Format("Embedded picture succesfully loaded=\"{0}\"", pictureFullName));

                        // check if present picture is animated, if implemented kind of security feature
                        // for certain cases when image is corrupt
                        if (checkAnimation)
                        {
                            retImg = CheckAnimation(retImg);
                            if (null == retImg)
                            {
                                RaiseLogMessage(LogMessageSeverity.Debug, String.Format("Embedded picture can not be animated and will be ignored: \"{0}\"", pictureFullName));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string s_ExceptionDetails = ex.ToString();
                RaiseLogMessage(LogMessageSeverity.Debug, String.Format("Could not load embedded picture=\"{0}\"", pictureName));
                RaiseLogMessage(LogMessageSeverity.Debug, String.Format("Exception occured: {0}", s_ExceptionDetails));
            }

            return retImg;
        }

        /// <summary>
        /// Checks the animation of picture
        /// the method tries to read all frames of the picture
        /// If any index of the frame can not be read out, there ist no
        /// image returned.
        /// </summary>
        /// <param name="img"></param>
        /// <returns>Image</returns>
        private Image CheckAnimation(Image img)
        {
            SetContext("CheckAnimation()");

            RaiseLogMessage(LogMessageSeverity.Private, "  Check image animation");

            // sanity check
            if (null == img)
            {
                return null;
            }

            // remember
            Image retImg = img;

            // Only the first frame dimension is checked. An image with no frame dimensions would
            // throw here, and that exception reaches the caller's catch, outside this method's
            // frame loop.
            FrameDimension frameDimension = new FrameDimension(img.FrameDimensionsList[0]);

            // Get the number of frames in the image.
            int frameCount = img.GetFrameCount(frameDimension);

            // Go through frames
            for (int idxFrame = 0; idxFrame < frameCount; idxFrame++)
            {
                try
                {
                    // Select the active frame.
                    int activeFrame = img.SelectActiveFrame(frameDimension, idxFrame);
                }
                catch (System.Exception)
                {
                    RaiseLogMessage(LogMessageSeverity.Private, "  Check image animation: frame is corrupt: " + idxFrame.ToString());
                    retImg = null;
                    break;
                }
            }

            RestoreContext();
            return retImg;
        }

        #endregion

        #region Resources

        /// <summary>
        /// Definition of ULF RescourceID
        /// </summary>
        public enum RessourceID
        {
            /* Numbers of dialog SetupLanguage */
            SetupLanguage_Title = 101,
            SetupLanguage_Welcome = 102,
            SetupLanguageTitle = 103,

            /* General dialog-Buttons */
            Button_Previous = 104,
            Button_Next = 105,
            Button_Cancel = 106,
            Button_Help = 107,

            /* Dialog InstallInfos */
            InstallInfos_Warning = 108,
            InstallInfos_Warning2 = 109,
            InstallInfos_Notice = 110,
            InstallInfos_Notice2 = 111,
            InstallInfos_ReadMeButton = 112,
            InstallInfos_InstallInfoButton = 113,

            /* Dialog License Terms */
            License_CheckBox = 115,
            License_SecurityCheckBox = 116,

            /* Language-Dialog */
            Language_Title = 119,
            Language_Title2 = 120,

            /* Dialog SetupTyp */
            SetupsTyp_Mini = 123,
            SetupsTyp_Typical = 125,
            SetupsTyp_User = 129,

            /* Dialog DetailPath */
            DetailPath_Info_Path = 137,
            DetailPath_Info_SearchButton = 138,

            /* Dialog ChooseProduct */
            ChooseProduct_Title = 139,
            ChooseARPDeinstallProduct_Title = 140,

            /* Dialog Overview */
            Overview_InstallationTitle = 141,
            Overview_InstallationLanguageTitle= 142,
            Overview_InstallationPath = 143,
            Overview_InstallationProducts = 144,

            /* Dialog Installation */
            Installation_Installation_Title = 146,

            /* Dialog Done */
            DoneSuccessFull_Reboot = 148,
            DoneSuccessFull_RebootYes = 150,
            DoneSuccessFull_RebootNo = 151,

            DoneSuccessFull_ButtonFinish = 152,

            DriveSpace_DiskName = 156,
            DriveSpace_DiskSize = 157,
            DriveSpace_DiskFree = 158,
            DriveSpace_DiskNeed = 159,
            DriveSpace_DiskLeave = 160,

            /* Dialog SearchFolder */
            SearchFolder_Title = 161,
            SearchFolder_Title2 = 162,
            SearchFolder_Folder = 163,
            SearchFolder_NewFolder = 164,
            ButtonOK = 165,

            Installation_Uninstall_Title = 168,

            /*Ressources needed for the Overview-Dialog incl. warnings */
            Overview_WarningRepairNewerUnits = 169,
            Overview_WarningFeaturesLockedByClients = 170,
            Overview_CheckForUpdates = 171,
            Overview_NotEnoughDiskSpace = 172,

            /* Uninstall - General ErrorMessages */
            Msg_ErrorUserRights = 194,
            Msg_ErrorInvalidCertificate = 561,

            /* Numbers of dialog MaintenanceMode */
            MMType_Title = 195,
            MMType_TitleAddRemove = 196,
            MMType_DescriptionAddRemove = 197,
            MMType_TitleRepair = 198,
            MMType_DescriptionRepair = 199,
            MMType_TitleDeinstall = 200,
            MMType_DescriptionDeinstall = 201,
            MMType_ProductPresentTitle = 202,

            //Ressources for Installation Dialog Repair
            Installation_Repair_Title = 209,

            //Ressources for License terms
            License_InfoText2 = 211,
            License_LicensesTitle = 212,

            /* Done Error and Warning Message */
            DoneError_Title=215,

            DriveSpace_DiskTemp = 219,

            Installation_Progress_Overall = 226,

            /* Running Process */
            RunningProcessTitle = 228,
            RunningProcessMessage = 229,

            /* Done Ressources for log, warning and finishing message dialog */
            Done_LogFolderMessage = 230,
            DoneSuccess_Title = 231,
            DoneWarning_Title = 232,
            DoneWarning_Message = 233,
            DoneUserCancel_Message = 234,
            DoneHyperlink_Show = 235,
            DoneHyperlink_Open = 236,

            DriveSpace_LabelTitle = 244,

            SearchFolder_CurrentFolder = 249,

            // Sia List Icon Description Texts
            Icon_Description_Title = 252,
            Icon_Description_Installed = 253,
            Icon_Description_NotInstalled = 254,
            Icon_Description_Install = 255,
            Icon_Description_Uninstall = 256,
            Icon_Description_Repair = 257,

            Language_WarningChangeDisabled = 258,
            DoneSuccessFull_ButtonReboot = 259,

            InstallDir_TooLongTitle = 261,
            InstallDir_TooLongMessage = 262,

            // Running install process 
            RunningProcessMSIMutex = 264, // check if mutex is available, see other ressources at code

            LicenseTransfer_Success = 268,
            LicenseTransfer_Skipped = 269,
            LicenseTransfer_Failed = 270,

            // Neue Buttontexte
            ButtonNextInstall = 272,
            ButtonNextModify = 273,
            ButtonNextRepair = 274,
            ButtonNextUninstall = 275,

            EtaTitle = 282,
            EtaMinutes = 283,
            EtaOneMinute = 284,
            EtaLessThanOneMinute = 285,
            CreateDesktopIconTitle = 286,

            Retry = 287,
            CancelSetup = 288,

            Icon_Description_NotComplete = 289,

            DoneError_Message = 290,
            DoneError_MessageErrorInfo = 291,

            DoneSuccess_SecurityMessage = 292,

            AddFolder_Warning = 293,

            GeneralSettings = 300,
            Configuration = 301,
            Install = 302,
            Overview = 303,
            ModifySystem = 304,
            SystemConfiguration = 305,
            Summary = 306,

            ShortWelcome = 307,
            Splash_Init = 308,

            CompRestart = 309,

            SeConTitle = 310,
            SeConContinueInfo = 311,
            SeConSave = 312,
            SeConPrint = 313,
            SeConAcceptChanges = 314,

            FailedPrerequisites = 315,
            UnsupportedOS = 316,
            UnsupportedOSDetails = 317,
            AlreadyRunning = 318,

            LicenseTranferCaption = 319,
            RetryLicenseTranfer = 320,
            SkipLicenseTranfer = 321,
            LicenseTransferProgress = 322,
            LicenseTransferError = 323,

            AddLicenseServer = 324,
            LicenseServerEnterName = 325,
            LicenseServerName = 326,
            LicenseServerNetworkButton = 327,
            LicenseServerHint = 328,
            LicenseServerReferenceButton = 329,
            ProducktLockedBy = 330,
            ManualLicenseTranfer = 331,

            //Strings fuer die Frage, ob Setup gestartet werden soll
            ProdUpgdWarningOldLPsUninstall_2 = 337,
            ProdUpgdWarningOldLPsUninstall_1 = 338,
            ProdUpgdWarningOldLPsCaption = 339,
            ProdInitFailedCaption = 340,
            ProdInitFailedText = 341,
            ProdInitBiggerVersion = 342,
            ProdInitBiggerEdition = 343,
            ProdInitOptionalWithoutMain = 344,

            // Version of Windows OS
            UnsupportedOSWarning = 345,
            WouldYouLikeToContinueSetup = 346,
            CompatibilityWarningTitle = 347,

            // Error Message when ASU is running
            ASURunningWarning = 348,

            /* Copyright */
            Copyright = 350,

            RecordMainTopic = 375,
            RecordReadMe = 376,

            RecordFinishTitle = 377,
            RecordFinishDescription = 378,

            RecordRebootCaseTitle = 379,
            RecordRebootCaseAuto = 380,
            RecordRebootCaseSuppress = 381,
            RecordRebootCaseUser = 382,

            RecordErrorCaseTitle = 383,
            RecordErrorCaseSuppress = 384,
            RecordErrorCaseUser = 385,

            RecordFinishStateNotSaved = 386,
            RecordFinishStateSaved = 387,
            RecordFinishStateError = 388,

            RecordFinishFilename = 389,
            RecordFinishBrowse = 390,
            RecordFinishSave = 391,

            RecordRebootCaseSuppressNote = 392,
            RecordFileAlreadyExist= 393,
            RecordFileConfirmSave = 394,

            RebootImmediately_Title = 410,
            RebootImmediately_Request = 411,

            MDialogProdTitle = 425,
            MDialogProdActionInstall = 426,
            MDialogProdActionRepair = 427,
            MDialogProdActionModify = 428,
            MDialogProdActionUpgrade = 429,
            MDialogProdActionUninstall = 430,
            MDialogProdIconToolInstalled = 435,
            MDialogProdIconToolNotInstalled = 436,
            MDialogProdIconToolOlderInstalled = 437,
            MDialogProdIconToolNewerInstalled = 438,
            MDialogProdIconToolNotComplete = 439,

            BundlePathNoAccess = 502,
            InstallationConditionNotFulfilled = 552,

            /* Ressources for several languages */
            Lang_German = 1031,
            Lang_English = 1033,
            Lang_Frensh = 1036,
            Lang_Italian = 1040,
            Lang_Spanish = 3082,
            Lang_Chinese = 2052
        }

        /// <summary>
        /// Definition of the static setup pictures
        /// </summary>
        public enum PICTURES
        {
            PictureTop = 1,
            PictureBottom = 2,
            PictureLeft = 3,
            PictureBackground = 4,
            PictureSplash = 5
        }

        #endregion
    }
}
