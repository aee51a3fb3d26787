namespace Siemens.Welrator.Testsuite.Base.CoreStorage.Data
{
  /// <summary>
  /// class for default values
  /// </summary>
  public class DefaultValues
  {
    /// <summary>
    /// application test folder core name
    /// </summary>
    public const string ApplicationTest = "ApplicationTestFolder";//$NON-NLS-1$

    /// <summary>
    /// Styleguide folder core name
    /// </summary>
    public const string StyleGuide =  "StyleguideFolder";//$NON-NLS-1$

    /// <summary>
    /// system test folder core name
    /// </summary>
    public const string SystemTest = "SystemTestFolder";//$NON-NLS-1$

  }
}
