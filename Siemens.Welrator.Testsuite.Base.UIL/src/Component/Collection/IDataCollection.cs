using System.Collections;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.Collection
{
  /// <summary>
  /// The type parameter named IBrowsable is a generic parameter. It is not the browsing interface,
  /// so implementations may use any element type.
  /// </summary>
  public interface IDataCollection<IBrowsable> : IEnumerable<IBrowsable>, IEnumerable
  {
    #region Properties

    /// <summary>
    /// Returns the number of elements in the collection
    /// </summary>
    int Count { get; }

    /// <summary>
    /// Returns an collection element with index
    /// </summary>
    IBrowsable this[int index] { get; }
    #endregion Properties

    #region Methods

    /// <summary>
    /// Clean the Broswable Collection and free unmanaged objects
    /// </summary>
    void FreeResources();
    #endregion Methods

  }
}
