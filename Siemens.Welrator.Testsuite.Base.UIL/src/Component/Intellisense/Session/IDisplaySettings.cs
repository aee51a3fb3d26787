/*
 * Contract for named display settings with typed lookup, a parent link and a change event.
 */
namespace Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense.Session
{
  public interface IDisplaySettings
  {
    #region Indexers

    object this[string name] { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Typed read of a named setting that takes a fallback, which defaults to default(T).
    /// </summary>
    T GetSetting<T>(string name, T defaultValue = default(T));

    #endregion

    #region Properties

    IDisplaySettings Parent { get; set; }

    #endregion

    #region Events

    event SettingChanged SettingChanged;

    #endregion
  }
}
