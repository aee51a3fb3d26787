using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Siemens.MC.Drives.Dcc.DccLogic.PaperLicence
{
    /// <summary>
    ///   Ein stark typisiertes Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder
    // automatisch generiert (durch ResGen oder Visual Studio).
    // Um einen neuen Namen hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei
    // einem anderen Tool als VS ausführen und erneut ResGen erzeugen und
    // Schalter/Optionen bauen.
    // Um eine neue Sprache hinzuzufügen, fügen Sie eine neue .resx-Datei hinzu, z.B. CultureInfo.de-DE.resx
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class PaperLicenceResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PaperLicenceResources()
        {
        }

        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((PaperLicenceResources.resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Siemens.MC.Drives.Dcc.DccLogic.PaperLicence.PaperLicenceResources", typeof(PaperLicenceResources).Assembly);
                    PaperLicenceResources.resourceMan = temp;
                }
                return PaperLicenceResources.resourceMan;
            }
        }

        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungssuchen durch diese stark typisierte Ressourcenklasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return PaperLicenceResources.resourceCulture;
            }
            set
            {
                PaperLicenceResources.resourceCulture = value;
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cranes_01 ähnelt.
        /// </summary>
        internal static string LicenceNameCranes1
        {
            get
            {
                return ResourceManager.GetString("LicenceNameCranes1", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cranes_10 ähnelt.
        /// </summary>
        internal static string LicenceNameCranes10
        {
            get
            {
                return ResourceManager.GetString("LicenceNameCranes10", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cranes_02 ähnelt.
        /// </summary>
        internal static string LicenceNameCranes2
        {
            get
            {
                return ResourceManager.GetString("LicenceNameCranes2", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cranes_03 ähnelt.
        /// </summary>
        internal static string LicenceNameCranes3
        {
            get
            {
                return ResourceManager.GetString("LicenceNameCranes3", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cranes_04 ähnelt.
        /// </summary>
        internal static string LicenceNameCranes4
        {
            get
            {
                return ResourceManager.GetString("LicenceNameCranes4", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cranes_05 ähnelt.
        /// </summary>
        internal static string LicenceNameCranes5
        {
            get
            {
                return ResourceManager.GetString("LicenceNameCranes5", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cranes_06 ähnelt.
        /// </summary>
        internal static string LicenceNameCranes6
        {
            get
            {
                return ResourceManager.GetString("LicenceNameCranes6", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cranes_07 ähnelt.
        /// </summary>
        internal static string LicenceNameCranes7
        {
            get
            {
                return ResourceManager.GetString("LicenceNameCranes7", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cranes_08 ähnelt.
        /// </summary>
        internal static string LicenceNameCranes8
        {
            get
            {
                return ResourceManager.GetString("LicenceNameCranes8", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cranes_09 ähnelt.
        /// </summary>
        internal static string LicenceNameCranes9
        {
            get
            {
                return ResourceManager.GetString("LicenceNameCranes9", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CMN1 ähnelt.
        /// </summary>
        internal static string LicenceNameExecuteCranesNLibrary
        {
            get
            {
                return ResourceManager.GetString("LicenceNameExecuteCranesNLibrary", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die B21 ähnelt.
        /// </summary>
        internal static string LincenceNameExecuteDcbExtensionLibraryLicence
        {
            get
            {
                return ResourceManager.GetString("LincenceNameExecuteDcbExtensionLibraryLicence", resourceCulture);
            }
        }
    }
}
