namespace Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces
{
    using System;
    using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Common.Resources.Enums;

    /// <summary>
    ///     Interface to be implemented for ISystemTestScopeDO.
    /// </summary>
    [CLSCompliant(false)]
    public interface ISystemTestScopeDO : IScopeDomainObject
    {
        /// <summary>
        /// Gets the server type.
        /// </summary>
        ServerInterface ServerInterfaceType { get; }

        /// <summary>
        /// Gets the OPCUA address.
        /// </summary>
        string OpcuaAddress { get; }

        /// <summary>
        /// Gets the target folder path.
        /// </summary>
        string TargetFolderPath { get; }

        /// <summary>
        /// Gets a value indicating whether is target folder path valid or not.
        /// </summary>
        bool IsTargetFolderPathValid { get; }

        /// <summary>
        /// This method will compare newly created scope with old and return true if both are equal.
        /// Please make attention that it will compare Complete details inside Scope.
        /// </summary>
        /// <param name="value">SystemTestScopeDO to compare with.</param>
        /// <returns>True if both Scope are equal.</returns>
        bool Compare(ISystemTestScopeDO value);

        /// <summary>
        /// This method will compare the address, the target folder and the server type of two Scopes to check whether they are same or not.
        /// The parent id is not compared.
        /// </summary>
        /// <param name="value">SystemTestScopeDO to compare with.</param>
        /// <returns>True if both Scope are equal.</returns>
        bool CompareScope(ISystemTestScopeDO value);
    }
}
