using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>A provider to the changeable access protection of an object.</summary>
  internal interface IAccessProtection : IEnvironmentChangeProvider
  {
    /// <summary>
    /// Returns if the object is protected or not.
    /// </summary>
    bool IsProtected();

    /// <summary>
    /// Returns the protection and the optional id as an out param.
    /// </summary>
    /// <returns>The protection</returns>
    string GetProtection(out string id);

    /// <summary>
    /// Checks if the protection can be changed.
    /// </summary>
    /// <returns>IEsResult indicating if the protection can be changed.</returns>
    IEsResult CanSetProtection();

    /// <summary>
    /// Sets the protection and an optional id.
    /// </summary>
    /// <param name="hash">The protection</param>
    /// <param name="id">The optional id</param>
    /// <returns>IEsResult indicating if the protection was successfully changed.</returns>
    IEsResult SetProtection(string hash, string id);
  }
}
