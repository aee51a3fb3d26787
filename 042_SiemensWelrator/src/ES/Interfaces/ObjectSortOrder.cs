namespace Siemens.Welrator.ES.Interfaces {
  using Siemens.Automation.ObjectFrame;

  public enum ObjectSortOrder  {
    /// <summary>
    /// None is 0, the default when no sort order is given.
    /// </summary>
    None,
    Ascending,
    Descending
  }

}
