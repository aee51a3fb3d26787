/*
 * Code-behind for a custom message box window. The constructor fills the message text, picks which
 * buttons show and which one takes focus, and sets the icon. It then replaces every button label
 * with localized text from the resource loader. Each button handler, and the ExitDialog command,
 * stores a MessageBoxResult in Result and closes the window, so callers read Result once the
 * window has closed. Focus events swap the title bar and close-button images between active and
 * inactive sets and recolor four rectangles.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GalaSoft.MvvmLight.Command;
using Siemens.Welrator.PlcSim.Compact.MessageBox;
using StyleResources = Siemens.Welrator.PlcSim.Compact.View.Style.Resources.Resources;
using PlcSim.Compact;

namespace CustomMessageBox
{
	public partial class CustomMessageBoxWindow : Window
	{
		internal ImageSource m_TitleBarTile;

		public ImageSource ActiveClosebutton = StyleResources.dialogTitleBarClose.ToImageSource();

		public ImageSource InActiveClosebutton = StyleResources.dialogTitleBarCloseInactive.ToImageSource();

		/// <summary>
		/// Chooses which button DisplayButtons focuses: OK or Yes when true, Cancel or No when
		/// false. The constructor sets it before calling DisplayButtons, and that order must hold.
		/// </summary>
		internal bool OkButtonIsDefault { get; set; } = true;


		public RelayCommand ExitDialog { get; set; }

		public ImageSource MsgTitleBarTile
		{
			get
			{
				return m_TitleBarTile;
			}
			set
			{
				m_TitleBarTile = value;
			}
		}

		/// <summary>
		/// Setting keeps the window Title and the TitleCaption text block in step; reading returns
		/// Title.
		/// </summary>
		internal string Caption
		{
			get
			{
				return Title;
			}
			set
			{
				Title = value;
				TitleCaption.Text = Title;
			}
		}

		internal string MsgLine1
		{
			get
			{
				return TextBlock_MessageLine1.Text;
			}
			set
			{
				TextBlock_MessageLine1.Text = value;
			}
		}

		public string MsgLine2
		{
			get
			{
				return TextBlock_MessageLine2.Text;
			}
			set
			{
				TextBlock_MessageLine2.Text = value;
			}
		}

		public string MsgCheckBoxPrompt
		{
			get
			{
				return TextBlock_CheckBoxPrompt.Text;
			}
			set
			{
				TextBlock_CheckBoxPrompt.Text = value;
			}
		}

		/// <summary>
		/// These four label accessors are overridden by the constructor, which ends by writing
		/// localized strings into all four labels, so text set through them only sticks when set
		/// after construction. The getters call ToString on Content and so expect each label to
		/// have content.
		/// </summary>
		internal string OkButtonText
		{
			get
			{
				return Label_Ok.Content.ToString();
			}
			set
			{
				Label_Ok.Content = value;
			}
		}

		internal string CancelButtonText
		{
			get
			{
				return Label_Cancel.Content.ToString();
			}
			set
			{
				Label_Cancel.Content = value;
			}
		}

		internal string YesButtonText
		{
			get
			{
				return Label_Yes.Content.ToString();
			}
			set
			{
				Label_Yes.Content = value;
			}
		}

		internal string NoButtonText
		{
			get
			{
				return Label_No.Content.ToString();
			}
			set
			{
				Label_No.Content = value;
			}
		}

		/// <summary>
		/// Stays None, the enum default, until a button handler or ExitDialogMethod sets it.
		/// </summary>
		public MessageBoxResult Result { get; set; }

		/// <summary>
		/// Static, so every dialog shares these title bar images; the close-button images above are
		/// loaded per instance.
		/// </summary>
		public static ImageSource ActiveTitleBar = StyleResources.dialogTitleBarTile.ToImageSource();

		public static ImageSource InActiveTitleBar = StyleResources.titleBarTileInactive.ToImageSource();

		internal CustomMessageBoxWindow(string title, string msgLine1, string msgLine2, string msgCheckBoxPrompt, ButtonOptions buttonOptions, bool okIsDefault, MessageBoxIcon image)
		{
			// Base size for every button option; only OKCheckbox enlarges it below.
			Width = 365.0;
			MaxWidth = 365.0;
			MinHeight = 175.0;
			DynamicLocalizedResourceLoader text = Ioc.Resolve<DynamicLocalizedResourceLoader>();
			InitializeComponent();
			ExitDialog = new RelayCommand(ExitDialogMethod);
			SetActiveTitleBar();
			MsgLine1 = msgLine1;
			MsgLine2 = msgLine2;
			MsgCheckBoxPrompt = msgCheckBoxPrompt;
			Caption = title;
			// Set before the button switch because DisplayButtons reads it to choose which button
			// gets focus.
			OkButtonIsDefault = okIsDefault;
			Image_MessageBox.Visibility = Visibility.Visible;
			// Only four options are accepted here; any other value, including YesNoCancel, throws
			// ArgumentOutOfRangeException before the icon is set.
			switch (buttonOptions)
			{
			case ButtonOptions.YesNo:
				DisplayButtons(ButtonOptions.YesNo);
				break;
			case ButtonOptions.Ok:
				DisplayButtons(ButtonOptions.Ok);
				break;
			case ButtonOptions.OKCheckbox:
				DisplayButtons(ButtonOptions.OKCheckbox);
				// With the checkbox the window widens from 365 to 425 and its minimum height rises
				// from 175 to 225.
				Width = 425.0;
				MaxWidth = 425.0;
				MinHeight = 225.0;
				break;
			case ButtonOptions.OKCancel:
				DisplayButtons(ButtonOptions.OKCancel);
				break;
			default:
				throw new ArgumentOutOfRangeException("buttonOptions", buttonOptions, null);
			}
			// Maps the app's icon kinds onto MessageBoxImage values that DisplayImage handles;
			// InfoCircle and Success both become Asterisk and so show the same information icon.
			switch (image)
			{
			case MessageBoxIcon.QuestionMark:
				DisplayImage(System.Windows.MessageBoxImage.Question);
				break;
			case MessageBoxIcon.WarningTriangle:
				DisplayImage(System.Windows.MessageBoxImage.Exclamation);
				break;
			case MessageBoxIcon.InfoCircle:
				DisplayImage(System.Windows.MessageBoxImage.Asterisk);
				break;
			case MessageBoxIcon.Success:
				DisplayImage(System.Windows.MessageBoxImage.Asterisk);
				break;
			case MessageBoxIcon.Error:
				DisplayImage(System.Windows.MessageBoxImage.Hand);
				break;
			default:
				throw new ArgumentOutOfRangeException("image", image, null);
			}
			// After these lines each label shows the loader's localized text, whatever button
			// option was chosen.
			if (Label_Yes != null)
			{
				Label_Yes.Content = text.Yes;
			}
			if (Label_No != null)
			{
				Label_No.Content = text.No;
			}
			if (Label_Cancel != null)
			{
				Label_Cancel.Content = text.Cancel;
			}
			if (Label_Ok != null)
			{
				Label_Ok.Content = text.OK;
			}
		}

		/// <summary>
		/// Switches the title bar and close button to the inactive images and the four rectangles
		/// to the inactive colors; OnWindowFocused restores the active set.
		/// </summary>
		private void OnWindowUnfocused(object sender, EventArgs e)
		{
			SetInactiveTitleBar();
			Rectangle1.Fill = GetColorFill("#ACACAC");
			Rectangle2.Fill = GetColorFill("#9E9E9E");
			Rectangle3.Fill = GetColorFill("#909090");
			Rectangle4.Fill = GetColorFill("#585858");
		}

		private void SetInactiveTitleBar()
		{
			MsgCloseButton.Source = InActiveClosebutton;
			DialogTitleBarImage.ImageSource = InActiveTitleBar;
		}

		private void OnWindowFocused(object sender, EventArgs e)
		{
			SetActiveTitleBar();
			Rectangle1.Fill = GetColorFill("#8E8E8E");
			Rectangle2.Fill = GetColorFill("#7B7B7B");
			Rectangle3.Fill = GetColorFill("#686868");
			Rectangle4.Fill = GetColorFill("#1C1C1C");
		}

		/// <summary>
		/// Parses a hex color string into a new brush; if the converter returns null the brush
		/// falls back to mid-gray RGB(128,128,128).
		/// </summary>
		private static SolidColorBrush GetColorFill(string strCode)
		{
			object obj = System.Windows.Media.ColorConverter.ConvertFromString(strCode);
			if (obj != null)
			{
				return new SolidColorBrush((System.Windows.Media.Color)obj);
			}
			return new SolidColorBrush(System.Windows.Media.Color.FromRgb(128, 128, 128));
		}

		private void SetActiveTitleBar()
		{
			MsgCloseButton.Source = ActiveClosebutton;
			DialogTitleBarImage.ImageSource = ActiveTitleBar;
		}

		/// <summary>
		/// Backs the ExitDialog command; closing this way reports Cancel, the same as the Cancel
		/// button.
		/// </summary>
		public void ExitDialogMethod()
		{
			Result = MessageBoxResult.Cancel;
			Close();
		}

		/// <summary>
		/// Shows the buttons for one option and collapses the others, then focuses one button
		/// according to OkButtonIsDefault. Example: YesNo with OkButtonIsDefault false shows Yes
		/// and No, hides OK and Cancel, and focuses No. Any value without its own case falls to the
		/// default branch, which shows OK alone.
		/// </summary>
		private void DisplayButtons(ButtonOptions button)
		{
			switch (button)
			{
			case ButtonOptions.OKCancel:
				Button_OK.Visibility = Visibility.Visible;
				CheckBox_Choice.Visibility = Visibility.Collapsed;
				if (OkButtonIsDefault)
				{
					Button_OK.Focus();
				}
				else
				{
					Button_Cancel.Focus();
				}
				Button_Cancel.Visibility = Visibility.Visible;
				Button_Yes.Visibility = Visibility.Collapsed;
				Button_No.Visibility = Visibility.Collapsed;
				break;
			case ButtonOptions.OKCheckbox:
				Button_OK.Visibility = Visibility.Visible;
				CheckBox_Choice.Visibility = Visibility.Visible;
				// Only this branch sets the checkbox prompt's visibility; the other branches leave
				// it as it is.
				TextBlock_CheckBoxPrompt.Visibility = Visibility.Visible;
				if (OkButtonIsDefault)
				{
					Button_OK.Focus();
				}
				else
				{
					Button_Cancel.Focus();
				}
				Button_Cancel.Visibility = Visibility.Collapsed;
				Button_Yes.Visibility = Visibility.Collapsed;
				Button_No.Visibility = Visibility.Collapsed;
				break;
			case ButtonOptions.YesNo:
				Button_Yes.Visibility = Visibility.Visible;
				CheckBox_Choice.Visibility = Visibility.Collapsed;
				if (OkButtonIsDefault)
				{
					Button_Yes.Focus();
				}
				else
				{
					Button_No.Focus();
				}
				Button_No.Visibility = Visibility.Visible;
				Button_OK.Visibility = Visibility.Collapsed;
				Button_Cancel.Visibility = Visibility.Collapsed;
				break;
			case ButtonOptions.YesNoCancel:
				Button_Yes.Visibility = Visibility.Visible;
				CheckBox_Choice.Visibility = Visibility.Collapsed;
				if (OkButtonIsDefault)
				{
					Button_Yes.Focus();
				}
				else
				{
					Button_No.Focus();
				}
				Button_No.Visibility = Visibility.Visible;
				Button_Cancel.Visibility = Visibility.Visible;
				Button_OK.Visibility = Visibility.Collapsed;
				break;
			default:
				Button_OK.Visibility = Visibility.Visible;
				CheckBox_Choice.Visibility = Visibility.Collapsed;
				if (OkButtonIsDefault)
				{
					Button_OK.Focus();
				}
				else
				{
					Button_Cancel.Focus();
				}
				Button_Yes.Visibility = Visibility.Collapsed;
				Button_No.Visibility = Visibility.Collapsed;
				Button_Cancel.Visibility = Visibility.Collapsed;
				break;
			}
		}

		/// <summary>
		/// Any image value other than the four handled ones shows the information icon.
		/// </summary>
		private void DisplayImage(System.Windows.MessageBoxImage image)
		{
			System.Drawing.Icon icon;
			switch (image)
			{
			case System.Windows.MessageBoxImage.Exclamation:
				icon = StyleResources.ICO_PE_InfoDecisionCritical;
				break;
			case System.Windows.MessageBoxImage.Hand:
				icon = StyleResources.ICO_PE_InfoError;
				break;
			case System.Windows.MessageBoxImage.Asterisk:
				icon = StyleResources.ICO_PE_InfoInformation;
				break;
			case System.Windows.MessageBoxImage.Question:
				icon = StyleResources.ICO_PE_InfoDecision;
				break;
			default:
				icon = StyleResources.ICO_PE_InfoInformation;
				break;
			}
			Image_MessageBox.Source = icon.ToImageSource();
			Image_MessageBox.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// When the checkbox is showing, OK reports the checkbox state instead of OK. Checked gives
		/// Yes; unchecked or indeterminate (null) gives No. Without the checkbox the result stays
		/// OK.
		/// </summary>
		private void Button_OK_Click(object sender, RoutedEventArgs e)
		{
			Result = MessageBoxResult.OK;
			if (CheckBox_Choice.Visibility == Visibility.Visible)
			{
				bool? isChecked = CheckBox_Choice.IsChecked;
				if (isChecked.GetValueOrDefault() == true & isChecked.HasValue)
				{
					Result = MessageBoxResult.Yes;
				}
				else
				{
					Result = MessageBoxResult.No;
				}
			}
			Close();
		}

		private void Button_Cancel_Click(object sender, RoutedEventArgs e)
		{
			Result = MessageBoxResult.Cancel;
			Close();
		}

		private void Button_Yes_Click(object sender, RoutedEventArgs e)
		{
			Result = MessageBoxResult.Yes;
			Close();
		}

		private void Button_No_Click(object sender, RoutedEventArgs e)
		{
			Result = MessageBoxResult.No;
			Close();
		}
	}
}
