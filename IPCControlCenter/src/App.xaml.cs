/*
 * At startup, sets app-wide defaults for the animation frame rate and the element language. It
 * then runs the base startup, logging any exception it throws rather than letting it escape.
 */
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using ControlCenterInterfaces;

namespace IPC_Control_Center
{

	public partial class App
	{

		protected override void OnStartup(StartupEventArgs e)
		{
			// Sets the default frame rate of every Timeline to 10 per second, for animations that
			// don't set their own.
			Timeline.DesiredFrameRateProperty.OverrideMetadata(
				typeof(Timeline),
				new FrameworkPropertyMetadata { DefaultValue = 10 }
				);

		    // WPF elements otherwise default to en-US for formatting in bindings. This makes them
		    // use the current culture's IETF tag.
		    FrameworkElement.LanguageProperty.OverrideMetadata(
				// ReSharper disable once PossiblyMistakenUseOfParamsMethod
				typeof(FrameworkElement),
				// ReSharper disable once PossiblyMistakenUseOfParamsMethod
				new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag))
				);
            Common.DebugOut("Language "+CultureInfo.CurrentCulture.DisplayName, TraceLevel.Verbose);
		    try
		    {
		        base.OnStartup(e);
		    }
		    catch (System.Exception exception)
		    {
		        Errorlog.WriteException(exception,null);
            }
			
		    
		}
	}
}
