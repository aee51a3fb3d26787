/*
 * Runs as a control-center plugin that takes part in MEF composition and turns the quick actions
 * discovered by QuickActionMgr into a list bound to the UI. The constructor starts initPlugin on a
 * background task. initPlugin loads the plugins, reconciles them with the saved configuration,
 * saves, sorts, and then fills QuickActions, doing its collection and configuration work on the
 * dispatcher thread. A QuickActionBar is created hidden and stays alive throughout. Its visibility
 * follows Session's QuickActionBarLoaded flag, and attempts to close it only clear that flag.
 */
using ControlCenterInterfaces;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace QuickActionCtrl
{
  using System.ComponentModel.Composition;

  [Export(typeof(IControlCenterUserControl))]
  public partial class QuickActionCtrl : UserControl, IControlCenterUserControl
  {

    #region Membervariablen
    /// <summary>
    /// Created hidden in the constructor and never closed while loaded; Session_PropertyChanged
    /// only shows or hides it.
    /// </summary>
    QuickActionBar quickActionBar = null;
    
    #endregion

    #region Properties
    /// <summary>
    /// Filled once at the end of initPlugin, ordered by Order and then by Name.
    /// </summary>
    public ObservableCollection<QuickAction> QuickActions { get; set; }
    #endregion
    #region Commands
    /// <summary>
    /// Speichert die Quick Actions
    /// </summary>
    public RelayCommand SaveQuickActionCommand { get; set; }
    #endregion

    /// <summary>
    /// Initialisierung des Controls
    /// </summary>
    public QuickActionCtrl()
    {

      if (!Session.Instance.ShowAll && !IsNeeded)
      {
        this.Dispose();
        return;
      }

      SaveQuickActionCommand = new RelayCommand(SaveGrid, null);
      QuickActions = new ObservableCollection<QuickAction>();
      quickActionBar = new QuickActionBar() {Visibility = System.Windows.Visibility.Hidden};
      InitializeComponent();
      // initPlugin runs off the UI thread, so it changes QuickActions and the configuration only
      // inside Dispatcher.Invoke.
      Task.Factory.StartNew(initPlugin);
    }

    #region Interface

    public bool IsNeeded
    {
      get { return true; }
      set { }
    }


    public string DisplayName
    {
      get { return global::QuickActionCtrl.Lan.Strings.QuickActionName; }
    }

    public bool NoGui
    {
      get { return true; }
    }

    public void Unload()
    {
      if (quickActionBar != null)
      {
        // The handler is detached before Close because it cancels every close; left attached,
        // Close would only hide the bar.
        quickActionBar.Closing -= OnQuickActionBar_Closing;
        quickActionBar.Close();
      }

      Session.Instance.PropertyChanged -= Session_PropertyChanged;
      Dispose();
    }

    #endregion

    #region Events

    public event PropertyChangedEventHandler PropertyChanged;
    public event FehlertextHandler FehlertextHandlerFunktion;
    public event ErrorLogHandler ErrorLogHandlerFunktion;
    #endregion

    #region PropertyChanged Handler

    private void Session_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        // When the flag turns true, the bar reloads its actions before it becomes visible; when it
        // turns false, the bar is hidden rather than closed.
        case "QuickActionBarLoaded":
          if (Session.Instance.QuickActionBarLoaded && quickActionBar != null)
          {
            quickActionBar.ReloadQuickActions();
            quickActionBar.Visibility = Visibility.Visible;
            
          }
          else if (!Session.Instance.QuickActionBarLoaded && quickActionBar != null)
          {
            quickActionBar.Visibility = Visibility.Hidden;
          }
          break;
      }
    }
    #endregion

    #region Methoden

    /// <summary>
    /// Init
    /// </summary>
    private void initPlugin()
    {
      // Subscribing before the flag is set further down lets that change reach
      // Session_PropertyChanged, if Session raises the event.
      Session.Instance.PropertyChanged += Session_PropertyChanged;
      Session.Instance.QuickActionLoaded = true;
      // Invoke blocks until loading and reconciliation finish, so the save and sort below see the
      // reconciled list.
      Dispatcher.Invoke(new Action(() =>
      {
        QuickActionMgr.Instance.LoadQuickActions();
        loadQuickActionsKonfig();
      }));

      // Quick Action Bar
      quickActionBar.Closing += OnQuickActionBar_Closing;
      Session.Instance.QuickActionBarLoaded = false;
      
      QuickActionKonfig.Save();

      // Must come after reconciliation because it reads both the configuration list and
      // Session.LoadedQuickActions.
      QuickActionMgr.Instance.SortQuickActions();

      Dispatcher.Invoke(new Action(() =>
      {
        // Sort
        List<QuickAction> quickActions = QuickActionKonfig.Get.QuickActions
                                          .OrderBy(qa => qa.Order).ThenBy(qa => qa.Name).ToList();

        // Locked and disabled entries are included too; for example Orders 1, 0, 0 with names B,
        // C, A give A, C, B.
        foreach (QuickAction qa in quickActions)
        {
          QuickActions.Add(qa);
        }
      }));
    }

    /// <summary>
    /// Wird ausgelöst, wenn die Quick Action Bar geschlossen wird.
    /// Anstelle des Schließens wird versteckt.
    /// 
    /// Das schließen kann unter Umständen ein Absturz bewirken, wenn man
    /// versucht, den QuickActionBar weiter verwendet.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnQuickActionBar_Closing(object sender, CancelEventArgs e)
    {
      // Cancelling keeps the bar instance alive so it can be shown and reloaded again later.
      e.Cancel = true;
      Session.Instance.QuickActionBarLoaded = false;
    }

    /// <summary>
    /// Läd die für diese Session geladenen Aktionen aus der Konfiguration.
    /// 
    /// Nur diese Aktionen können verwendet werden.
    /// </summary>
    private void loadQuickActionsKonfig()
    {

      QuickActions.Clear();

      // Every entry starts locked, and only entries whose Name matches a loaded action's
      // DisplayName are unlocked below.
      foreach (QuickAction qa in QuickActionKonfig.Get.QuickActions)
      {
        qa.IsLocked = true;
      }

      // i is the position in LoadedQuickActions and is used as Order only for new entries; for
      // example, a third loaded action with no entry gets Order 2 even if another entry already
      // has it.
      int i = 0;
      // Die geladenen Quick Actions 
      foreach (IQuickAction loadedQuickAction in Session.Instance.LoadedQuickActions)
      {
        // Exact string match; if several entries share a name, only the first one is unlocked.
        QuickAction quickAction = QuickActionKonfig.Get.QuickActions.FirstOrDefault(qa => qa.Name.Equals(loadedQuickAction.DisplayName));

        if (quickAction != null)
        {
          quickAction.IsLocked = false;
        }
        else
        {
          QuickActionKonfig.Get.QuickActions.Add(new QuickAction()
          {
            Name = loadedQuickAction.DisplayName,
            Enabled = true,
            IsLocked = false,
            Order = i
          });
        }

        i++;
      }

      QuickActionKonfig.Save();
      
    }

    private void SaveGrid(object o)
    {
      QuickActionKonfig.Save();
    }

    public void SetzeFehler(string fehlertext, MessageType type, Action action = null)
    {
    }

    public void SchreibeErrorLog(Exception exception)
    {
    }

    public void Dispose()
    {
    }

    #endregion
  }
}
