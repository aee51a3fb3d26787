using ControlCenterInterfaces;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Globalization;
using System.Threading;
using System.Windows.Media.Animation;

namespace BrightnessControlView
{
    /// <summary>
    /// Interaktionslogik für "App.xaml"
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Metadata overrides must run before any window or timeline is created, which is why they
        /// come ahead of base.OnStartup and the StartupUri window.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            // set the default rendering for animations to 10 frames per second
            // this decrease the amount of GPU resources consumed by animations
            Timeline.DesiredFrameRateProperty.OverrideMetadata(
            typeof(Timeline),
            new FrameworkPropertyMetadata { DefaultValue = 10 });

            // set the language
            CultureInfo culture = null;

            // The culture is fixed to German here, so the null check below always passes.
            culture = new CultureInfo("de-DE");

            if (culture != null)
            {
                // Only the startup thread gets this culture; threads created later keep the system
                // default.
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;

            }

            // reflect the culture in the UI
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));

            // Runs last so the StartupUri window is built with the culture and language overrides
            // already applied.
            base.OnStartup(e);
        }
    }
}
