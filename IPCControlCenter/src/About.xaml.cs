using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Windows;

namespace IPC_Control_Center
{

	public partial class About
	{
	    /// <summary>
	    /// Registering it as a dependency property with an empty-string default lets XAML bindings
	    /// read the value and be notified when it changes.
	    /// </summary>
	    public static readonly DependencyProperty VersionProperty = DependencyProperty.Register("Version",
	        typeof (string), typeof (About), new PropertyMetadata(string.Empty));

	    public string Version
	    {
	        get { return (string) GetValue(VersionProperty); }
	        set { SetValue(VersionProperty, value); }
	    }

	    public static readonly DependencyProperty CopyRightProperty = DependencyProperty.Register("CopyRight",
	        typeof(string), typeof(About), new PropertyMetadata(string.Empty));

	    public string CopyRight
	    {
	        get { return (string)GetValue(CopyRightProperty); }
	        set { SetValue(CopyRightProperty, value); }
	    }

	    public static readonly DependencyProperty LanProperty = DependencyProperty.Register("LanAlt",
	        typeof(string), typeof(About), new PropertyMetadata(string.Empty));

	    public string LanAlt
	    {
	        get { return (string)GetValue(LanProperty); }
	        set { SetValue(LanProperty, value); }
	    }

        public About()
		{
		    LanAlt = CultureInfo.CurrentUICulture.NativeName;
		    // GetCallingAssembly gives the assembly whose code invoked this constructor. All three
		    // values are set before InitializeComponent, so bindings created by the markup read
		    // filled properties.
		    Version = FileVersionInfo.GetVersionInfo(Assembly.GetCallingAssembly().Location).ProductVersion;
		    CopyRight = FileVersionInfo.GetVersionInfo(Assembly.GetCallingAssembly().Location).LegalCopyright;
            InitializeComponent();
		}
	}
}
