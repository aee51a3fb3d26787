using System;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.OnlineHelp;
using Siemens.Automation.UI.Win32;

namespace Siemens.Welrator.FunctionCharts.Editor
{
  /// <summary>
  /// Implements the dialog of the optimization wizard.
  /// </summary>
  /// <remarks>
  /// The optimization wizard can be applied on all charts (CFC, SFC, Run sequence) or charts 
  /// of the current application sequence only or charts (CFC, SFC) of the whole project.
  /// </remarks>
  public partial class OptimizeSequenceDialog : Automation.UI.Controls.DialogWindow
  {
    /// <summary>
    /// Reads and writes the wizard's choosing option
    /// </summary>
    public int RadioSelection
    {
      get
      {
        return m_RadioSelection;
      }

      set
      {
        // The field is set before SetRadioButton so the matching button gets checked. A value
        // outside 0 to 2 is stored but checks no button.
        m_RadioSelection = value;
        SetRadioButton();
      }
    }


    /// <summary>
    /// Reads and writes the <see cref="radioButtonCharts" />.Enable
    /// </summary>
    public bool ChartsEnable
    {
      get
      {
        return this.radioButtonCharts.Enabled;
      }

      set
      {
        this.radioButtonCharts.Enabled = value;
      }
    }


    /// <summary>
    /// Allocates <c>OptimizeSequenceDialog</c>.
    /// </summary>
    public OptimizeSequenceDialog()
    {
      InitializeComponent();

      // The field starts at 0, so "All" is checked when the dialog opens.
      SetRadioButton();
    }


    private void radioButtonAll_CheckedChanged(object sender, EventArgs e)
    {
      // The indices must match the meaning listed on m_RadioSelection: 0 all, 1 charts and run
      // sequence, 2 CFC/SFC charts.
      m_RadioSelection = 0;
    }


    private void radioButtonChartSequence_CheckedChanged(object sender, EventArgs e)
    {
      m_RadioSelection = 1;
    }


    private void radioButtonCharts_CheckedChanged(object sender, EventArgs e)
    {
      m_RadioSelection = 2;
    }


    private void HelpButton_Click(object sender, EventArgs e)
    {
      using (ITipInfoProvider tip = TipInfoProviderFactory.Create())
      {
        // The help provider is disposed as soon as the topic has been shown.
        tip.ShowContextHelp("oh-hlp:CfcFCP/5004");
      }
    }


    private void SetRadioButton()
    {
      switch (m_RadioSelection)
      {
        case 0: radioButtonAll.Checked = true;
          break;

        case 1: radioButtonChartSequence.Checked = true;
          break;

        case 2: radioButtonCharts.Checked = true;
          break;

        // An unknown selection leaves the check state as it was.
        default:
          break;
      }
    }
  }
}
