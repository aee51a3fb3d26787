/*
 * Keeps the size of the autocompletion window and of each of its columns between sessions.
 * StoreSettings copies width, height, column names and column sizes out of a session info.
 * LoadSettings writes them into another session info, and only after a store has recorded data.
 * The name and size lists are stored together and read back in pairs by index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Utils;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense.Session
{
  public class AutoCompletionWindowSettings : IAutoCompletionWindowSettings
  {
    #region Member Variables

    /// <summary>
    /// -1 means "nothing stored yet"; HasStoredData tests Width against it.
    /// </summary>
    private int m_Width = -1;
    private int m_Height = -1;
    #endregion Member Variables

    #region Properties

    internal int Width
    {
      get
      {
        return m_Width;
      }
      private set
      {
        // A zero width is ignored and the earlier value is kept, so a session reporting 0 does not
        // overwrite a size that was stored before.
        if (value == 0)
          return;
        m_Width = value;
      }
    }

    internal int Height
    {
      get
      {
        return m_Height;
      }
      private set
      {
        if (value == 0)
          return;
        m_Height = value;
      }
    }

    private bool HasStoredData
    {
      get
      {
        // True once a width of -1 or more has been stored. A stored negative width below -1 also
        // reads as "no data".
        return Width > -1;
      }
    }

    private List<Size> ColumnSizes
    {
      get;
      set;
    }

    private List<string> ColumnNames
    {
      get;
      set;
    }

    #endregion Properties

    #region IAutoCompletionWindowSettings Members

    public void StoreSettings(AutoCompletionSessionInfo sessionInfo)
    {
      if (sessionInfo == null)
      {
        throw new ArgumentNullException(nameof(sessionInfo));
      }

      Width = sessionInfo.AutoCompletionInfo.Width;
      Height = sessionInfo.AutoCompletionInfo.Height;

      var columns = sessionInfo.Columns;
      int numberOfColumns = columns?.Count ?? 0;
      // With no columns the earlier column lists are kept rather than cleared, so a later load
      // still restores the columns from the last store that had some.
      if (columns == null || numberOfColumns == 0)
        return;

      var columnSizes = new List<Size>(columns.Count);
      var columnNames = new List<string>(columns.Count);
      foreach (SessionInfo columnSession in columns)
      {
        columnSizes.Add(new Size(columnSession.Width, columnSession.Height));
        columnNames.Add(columnSession.Name);
      }

      ColumnSizes = columnSizes;
      ColumnNames = columnNames;
    }

    /// <summary>
    /// Does nothing when no width has been stored. Otherwise it always replaces the session's
    /// AutoCompletionInfo, copying only positive sizes. For example, stored width 300 and height -1
    /// give a SessionInfo whose width is 300 and whose height is left at its default.
    /// </summary>
    public void LoadSettings(AutoCompletionSessionInfo sessionInfo)
    {
      if (sessionInfo == null)
      {
        throw new ArgumentNullException(nameof(sessionInfo));
      }
      if (!HasStoredData)
        return;

      SessionInfo sessionSettings = new SessionInfo();

      int width = Width;
      int height = Height;
      if (width > 0)
        sessionSettings.Width = width;
      if (height > 0)
        sessionSettings.Height = height;

      sessionInfo.AutoCompletionInfo = sessionSettings;

      var columnSizes = ColumnSizes;
      var columnNames = ColumnNames;
      // Both lists are assigned together in StoreSettings, so they are either both null or both
      // set with the same count.
      if (columnSizes == null || columnNames == null)
        return;

      int numberOfColumns = columnSizes.Count;
      if (numberOfColumns == 0)
        return;

      // Pairs names and sizes by position: with names ["A","B"] and sizes [(80,20),(120,20)] this
      // yields column A at 80x20 and column B at 120x20.
      var columns = new List<SessionInfo>(numberOfColumns);
      for (int i = 0; i < numberOfColumns; ++i)
      {
        var size = columnSizes[i];
        var sessionColumnInfo = new SessionInfo(columnNames[i], size.Width, size.Height);
        columns.Add(sessionColumnInfo);
      }

      sessionInfo.Columns = columns;
    }

    #endregion
  }
}
