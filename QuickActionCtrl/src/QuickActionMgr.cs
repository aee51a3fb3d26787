/*
 * A single shared instance discovers IQuickAction plugins through MEF, reading each subdirectory
 * of the working directory's Plugins folder. LoadQuickActions keeps the plugins whose IsNeeded is
 * true in Session.LoadedQuickActions. SortQuickActions then builds Session.SortedQuickActions from
 * the configured order, and RunQuickAction looks names up in the loaded list, so both depend on
 * LoadQuickActions having run first.
 */
using ControlCenterInterfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.ComponentModel.Composition;
using System.Linq;

namespace QuickActionCtrl
{
  public class QuickActionMgr
  {
    #region Membervariablen
    private static QuickActionMgr _instance;

    private AggregateCatalog catalog = new AggregateCatalog();

    /// <summary>
    /// Replaced by ComposeParts on every call to getQuickActions.
    /// </summary>
    [ImportMany(typeof(IQuickAction))]
    private IQuickAction[] quickActions;

    private CompositionContainer container;
    #endregion


    #region Instance

    public static QuickActionMgr Instance
    {
      get
      {
        return _instance ?? (_instance = new QuickActionMgr());
      }
    } 
    #endregion

    #region Methoden

    /// <summary>
    /// Prüft anhand ihres Namens, ob eine bestimmte Aktion geladen ist.
    /// </summary>
    /// <param name="actionName"></param>
    /// <param name="o"></param>
    public bool RunQuickAction(string actionName, object o)
    {
      // The result is true only when some loaded action's DisplayName equals actionName exactly.
      IQuickAction action = Session.Instance.LoadedQuickActions.FirstOrDefault(qa => qa.DisplayName.Equals(actionName));
      if(action == null)
        return false;

      return true;
    }

    /// <summary>
    /// Lädt die Quick Aktionen
    /// </summary>
    public void LoadQuickActions()
    {
      // Cleared first so repeated loads don't add the same actions again.
      Session.Instance.LoadedQuickActions.Clear();

      foreach (IQuickAction qa in this.getQuickActions())
      {
        if (qa.IsNeeded)
          Session.Instance.LoadedQuickActions.Add(qa);
      }
    }

    /// <summary>
    /// Sortiert die Quick Actions, die angezeigt werden sollen
    /// und speichert sie.
    /// 
    /// Diese sortierten Quick Actions können dann als Liste angezeigt werden.
    /// </summary>
    public void SortQuickActions()
    {
      List<QuickAction> quickActions = QuickActionKonfig.Get.QuickActions;

      Session.Instance.SortedQuickActions.Clear();


      // For each enabled entry in Order/Name order, every loaded action with a matching
      // DisplayName is appended; entries without a loaded action add nothing.
      foreach (QuickAction qa in quickActions.OrderBy(qa => qa.Order).ThenBy(qa => qa.Name))
      {
        foreach (IQuickAction iqa in Session.Instance.LoadedQuickActions)
        {
          if (iqa.DisplayName.Equals(qa.Name) && qa.Enabled)
          {
            Session.Instance.SortedQuickActions.Add(iqa);
          }
        }
      }
    }

    private List<IQuickAction> getQuickActions()
    {
      // Plain concatenation, so the working directory string must already end with a separator.
      DirectoryInfo dir = new DirectoryInfo(Common.GetWorkingDir() + "Plugins");

      // A fresh catalog each call drops the catalogs from earlier loads.
      catalog = new AggregateCatalog();
      foreach (DirectoryInfo d in dir.GetDirectories())
      {

        catalog.Catalogs.Add(new DirectoryCatalog(d.FullName));
      }

      this.container = new CompositionContainer(catalog);
      this.container.ComposeParts(this);

      return quickActions.ToList();
    }


    #endregion

  }
}
