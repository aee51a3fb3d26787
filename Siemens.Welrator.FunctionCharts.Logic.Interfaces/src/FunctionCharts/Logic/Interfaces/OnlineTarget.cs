/*
 * Base for online access to monitorable values: by default, the reader and writer factories and
 * GetOnlineAddress return null. Both the read and write address lookups pass only the identifier's
 * domain object to GetOnlineAddress, so overriding that single method covers both. Value
 * conversion falls back to ValueConverterDefault. Disposal follows the standard pattern, so
 * derived classes release their resources in Dispose(bool).
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;

   /// <summary>
   /// Provides basic operations for communication with monitorables objects.
   /// </summary>
   /// <remarks>
   /// Implementations of this interface are used by the frame environment to access monitorable variables.
   /// </remarks>
   public abstract class OnlineTarget : IDisposable
   {
      #region Constructors and Destructors

      /// <inheritdoc />
      protected OnlineTarget()
      {
      }

      /// <inheritdoc />
      ~OnlineTarget()
      {
         // Passes false on the finalizer path, so overrides must not touch other managed objects
         // when disposing is false.
         this.Dispose(false);
      }

      #endregion

      #region Virtual Members

      /// <inheritdoc />
      public virtual void OnConnectionStateChanged(ConnectionState connectionState)
      {
      }

      /// <inheritdoc />
      public virtual IOnlineCyclicReader CreateCyclicReader(OnlineCycleType cycleType)
      {
         return null;
      }

      /// <inheritdoc />
      public virtual IOnlineSingleReader CreateSingleReader()
      {
         return null;
      }

      /// <inheritdoc />
      public virtual IOnlineSingleWriter CreateSingleWriter()
      {
         return null;
      }

      /// <inheritdoc />
      public virtual IOnlineAddress GetOnlineReadAddress(OnlineValueIdentifier onlineValueIdentifier)
      {
         // The identifier's SubIdentifier is ignored here; only the domain object decides the
         // address.
         return this.GetOnlineAddress(onlineValueIdentifier.DomainObject);
      }

      /// <inheritdoc />
      public virtual IOnlineAddress GetOnlineWriteAddress(OnlineValueIdentifier onlineValueIdentifier)
      {
         return this.GetOnlineAddress(onlineValueIdentifier.DomainObject);
      }

      /// <inheritdoc />
      public virtual IOnlineAddress GetOnlineAddress(Siemens.Welrator.ES.Interfaces.IDomainObject domainObject)
      {
         return null;
      }

      /// <inheritdoc />
      public virtual IOnlineValueConverter GetValueConverter(OnlineValueIdentifier onlineValueIdentifier)
      {
         return new ValueConverterDefault();
      }

      #endregion

      #region Public Methods

      /// <inheritdoc />
      public void Dispose()
      {
         this.Dispose(true);
         // Runs after Dispose(true), so the finalizer does not call Dispose(false) again for an
         // object that is already disposed.
         GC.SuppressFinalize(this);
      }

      /// <inheritdoc />
      protected virtual void Dispose(Boolean disposing)
      {
      }

      #endregion
   }
}
