using System.ComponentModel;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.SdrObjects
{
    using System;

    /// <summary>
    /// Represents an object of type "DriveObject".
    /// </summary>
    internal class SdrDriveObject : IDriveObject
    {
        #region Fields of SdrDriveObject

        /// <summary>The core object that is wrapped by the <see cref="SdrDriveObject"/>.</summary>
        private readonly ICoreObject m_CoreObject;

        #endregion

        #region Constructors and destructors of SdrDriveObject

        /// <summary>
        /// Initializes a new instance of the <see cref="SdrDriveObject"/> class.
        /// </summary>
        /// <param name="coreObject">The core object that is wrapped by the <see cref="SdrDriveObject"/>.</param>
        public SdrDriveObject(ICoreObject coreObject)
        {
            // A null core object is rejected here, so every member can use m_CoreObject without
            // further checks.
            m_CoreObject = coreObject ?? throw new ArgumentNullException("coreObject");
        }

        #endregion


        #region Methods and Properties of IDriveObject

        /// <summary>
        /// Provides the ID of this drive object.
        /// </summary>
        public ushort DriveObjectId
        {
            get
            {
                // The number is read from the core object on each access rather than cached here,
                // so it follows the current drive object number.
                return DriveObjectCoreObjHelper.GetDriveObjectNumber(m_CoreObject);
            }
        }

        /// <summary>
        /// Tries to peel the drive object as the given implementation.
        /// </summary>
        /// <typeparam name="TSoughtImplementation">The sought implementation</typeparam>
        /// <returns>The peeled drive object if it is of that type, otherwise <c>null</c>.</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public TSoughtImplementation PeelAs<TSoughtImplementation>() where TSoughtImplementation : class, IDriveObject
        {
            // A plain 'as' cast: the result is this instance when it already implements the sought
            // type, otherwise null. No other object is examined.
            var drivObjAsTargetType = this as TSoughtImplementation;
            if (drivObjAsTargetType != null)
                return drivObjAsTargetType;
            return null;
        }

        #endregion



        #region Methods and Properties of ISysDoBase

        /// <summary>
        /// Get the DO ID of this DO.
        /// </summary>
        public ushort SysDoId { get { return DriveObjectId; } }

        #endregion


        #region Properties

        /// <summary>
        /// Gives code in this assembly access to the wrapped core object.
        /// </summary>
        internal ICoreObject CoreObject { get { return m_CoreObject; } }

        #endregion


    }


}
