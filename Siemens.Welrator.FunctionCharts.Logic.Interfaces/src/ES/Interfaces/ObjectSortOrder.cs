namespace Siemens.Welrator.ES.Interfaces {
  using Siemens.Automation.ObjectFrame;

  public enum ObjectSortOrder  {
    /// <summary>
    /// None is 0, the default when no sort order is given.
    /// </summary>
    None,
    Ascending,
    Descending,
    // The names the callers use: other names of the values above, and the further values they need.
    Asc = Ascending,
    Desc = Descending,
  }

}
