using System;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic.TypeUpdate;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
    /// <summary>
    /// Descriptor class of the actual attribute. 
    /// </summary>
    internal sealed class DifferenceAttribute :IAttributeDifference
    {
        #region declarations

        /// <summary>
        /// ID of the attribute
        /// </summary>
        private int m_Id;

        /// <summary>
        ///  Variable to keep track of Attribute Name
        /// </summary>
        private string m_Name;

        /// <summary>
        ///  Variable to keep track of old value
        /// </summary>
        private object m_OldValue;

        /// <summary>
        ///  Variable to keep track of the new value
        /// </summary>
        private object m_NewValue;

        /// <summary>
        ///  Variable to keep track of the TargetSystem specific attrite
        /// </summary>
        private object m_TargetSystemData;

        #endregion
        #region public functions

        /// <summary>
        ///  constructor of this class
        /// </summary>
        /// <param name="id">ID of the opration</param>
        /// <param name="name">name of the attribute</param>
        /// <param name="oldValue">former value</param>
        /// <param name="newValue">new value of the attribute</param>
        public DifferenceAttribute (int id , string name , object oldValue , object newValue  )
        {
            // Old and new values are stored as given; either may be null, and no comparison is
            // made here. TargetSystemData stays null until a caller sets it.
            this.m_Id       = id ;
            this.m_Name     = name;
            this.m_OldValue = oldValue;
            this.m_NewValue = newValue;
        }

        /// <summary>
        ///  Generates string representation of the class
        /// </summary>
        /// <returns>String representation</returns>
        public override string ToString ()
        {
            // Example result: "DifferenceAttribute(Size [12])". Old and new values are left out.
            return string.Format ("{0}({1} [{2}])", this.GetType().Name, m_Name, m_Id);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the ID
        /// </summary>
        public int Id 
        {
            get { return this.m_Id; }
        }

        /// <summary>
        ///  Returns Attribute name
        /// </summary>
        /// 
        public string Name
        {
            get { return this.m_Name; }
        }

        /// <summary>
        ///  Returns Oldvalue
        /// </summary>
        /// 
        public object OldValue
        {
            get{ return this.m_OldValue;}
        }

        /// <summary>
        /// Returns NewVlaue
        /// </summary>
        /// 
        public object NewValue
        {
            get { return this.m_NewValue; }
        }

        /// <summary>
        /// Get/Sets the target system data of this hook
        /// </summary>
        public object TargetSystemData
        {
            get { return this.m_TargetSystemData; }
            // This is the only mutable member, so the hook can attach its own data after
            // construction.
            set { this.m_TargetSystemData = value; }
        }

        #endregion
    }
}
