namespace Siemens.MC.Drives.Dcc.DccLogic.CoreModel
{
    /// <summary>
    /// 
    ///         Structure to describe the version of a library.
    ///       
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    internal struct DcbLibraryData : Siemens.Automation.ObjectFrame.Data.IStructureData, Siemens.Automation.ObjectFrame.Private.IDynamicTypeInfo, Siemens.Automation.ObjectFrame.Private.ICopyOnModifySupport, Siemens.Automation.ObjectFrame.Private.ICopyOnModifySupport<DcbLibraryData>, System.Runtime.Serialization.ISerializable, System.IComparable, Siemens.Automation.ObjectFrame.Private.IManagedMemoryInfo, System.IEquatable<DcbLibraryData>, System.IComparable<DcbLibraryData>
    {
        /// <summary>
        /// Backing field for hotfixVersion
        /// </summary>
        private byte m_HotfixVersion;

        /// <summary>
        /// Backing field for interfaceVersion
        /// </summary>
        private int m_InterfaceVersion;

        /// <summary>
        /// Backing field for majorVersion
        /// </summary>
        private byte m_MajorVersion;

        /// <summary>
        /// Backing field for minorVersion
        /// </summary>
        private byte m_MinorVersion;

        /// <summary>
        /// Backing field for name
        /// </summary>
        private string m_Name;

        /// <summary>
        /// Backing field for oaName
        /// </summary>
        private string m_OaName;

        /// <summary>
        /// Backing field for servicePackVersion
        /// </summary>
        private byte m_ServicePackVersion;

        /// <summary>
        /// Constructs a new instance of the <see cref="DcbLibraryData"/> structure.
        /// </summary>
        /// <param name="paramHotfixVersion">Initialization value for <see cref="P:Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryData.HotfixVersion"/></param>
        /// <param name="paramInterfaceVersion">Initialization value for <see cref="P:Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryData.InterfaceVersion"/></param>
        /// <param name="paramMajorVersion">Initialization value for <see cref="P:Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryData.MajorVersion"/></param>
        /// <param name="paramMinorVersion">Initialization value for <see cref="P:Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryData.MinorVersion"/></param>
        /// <param name="paramName">Initialization value for <see cref="P:Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryData.Name"/></param>
        /// <param name="paramOaName">Initialization value for <see cref="P:Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryData.OaName"/></param>
        /// <param name="paramServicePackVersion">Initialization value for <see cref="P:Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryData.ServicePackVersion"/></param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">Is thrown if one of the values is out of range.</exception>
        public DcbLibraryData(byte paramHotfixVersion, int paramInterfaceVersion, byte paramMajorVersion, byte paramMinorVersion, string paramName, string paramOaName, byte paramServicePackVersion)
        {
            this.m_HotfixVersion = paramHotfixVersion;
            this.m_InterfaceVersion = paramInterfaceVersion;
            this.m_MajorVersion = paramMajorVersion;
            this.m_MinorVersion = paramMinorVersion;
            if (paramName != null && paramName.Length > 128)
            {
                throw new System.ArgumentOutOfRangeException("paramName", paramName);
            }
            this.m_Name = Siemens.Automation.ObjectFrame.Private.NormalizationHelper.Normalize(paramName);
            if (paramOaName != null && paramOaName.Length > 128)
            {
                throw new System.ArgumentOutOfRangeException("paramOaName", paramOaName);
            }
            this.m_OaName = Siemens.Automation.ObjectFrame.Private.NormalizationHelper.Normalize(paramOaName);
            this.m_ServicePackVersion = paramServicePackVersion;
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="T:Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryData"/> structure.
        /// This constructor is used by the .NET serialization system.
        /// </summary>
        /// <param name="info">The data that is needed to serialize or deserialize an object.</param>
        /// <param name="context">The source and destination of a given serialized stream.</param>
        public DcbLibraryData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }
            this.m_HotfixVersion = (byte)info.GetValue("0", typeof(byte));
            this.m_InterfaceVersion = (int)info.GetValue("1", typeof(int));
            this.m_MajorVersion = (byte)info.GetValue("2", typeof(byte));
            this.m_MinorVersion = (byte)info.GetValue("3", typeof(byte));
            this.m_Name = (string)info.GetValue("4", typeof(string));
            this.m_OaName = (string)info.GetValue("5", typeof(string));
            this.m_ServicePackVersion = (byte)info.GetValue("6", typeof(byte));
        }

        /// <summary>
        ///Gets the number of data fields.
        /// </summary>
        int Siemens.Automation.ObjectFrame.Data.IStructureData.ElementCount
        {
            get
            {
                return 7;
            }
        }

        /// <summary>
        /// Gets the data of this instance.
        /// </summary>
        /// <param name="data">An empty array with a size equal to <see cref="P:Siemens.Automation.ObjectFrame.Data.IStructureData.ElementCount"/>.</param>
        /// <exception cref="T:System.ArgumentNullException">Throws if the array is null.</exception>
        void Siemens.Automation.ObjectFrame.Data.IStructureData.GetData(object[] data)
        {
            if (data == null)
            {
                throw new System.ArgumentNullException("data");
            }
            data[0] = this.m_HotfixVersion;
            data[1] = this.m_InterfaceVersion;
            data[2] = this.m_MajorVersion;
            data[3] = this.m_MinorVersion;
            data[4] = this.m_Name;
            data[5] = this.m_OaName;
            data[6] = this.m_ServicePackVersion;
        }

        /// <summary>
        /// Sets the data of this instance.
        /// </summary>
        /// <param name="data">An array with data.</param>
        /// <exception cref="T:System.ArgumentNullException">Throws if the array is null.</exception>
        /// <exception cref="T:System.InvalidCastException">Throws if the conversion of one array element is invalid.</exception>
        void Siemens.Automation.ObjectFrame.Data.IStructureData.SetData(object[] data)
        {
            if (data == null)
            {
                throw new System.ArgumentNullException("data");
            }
            if (data[0] != null)
            {
                this.m_HotfixVersion = (byte)data[0];
            }
            if (data[1] != null)
            {
                this.m_InterfaceVersion = (int)data[1];
            }
            if (data[2] != null)
            {
                this.m_MajorVersion = (byte)data[2];
            }
            if (data[3] != null)
            {
                this.m_MinorVersion = (byte)data[3];
            }
            if (data[4] != null)
            {
                this.m_Name = (string)data[4];
            }
            if (data[5] != null)
            {
                this.m_OaName = (string)data[5];
            }
            if (data[6] != null)
            {
                this.m_ServicePackVersion = (byte)data[6];
            }
        }

        /// <summary>
        /// Serializes the data of the structure into the <see cref="T:System.Runtime.Serialization.SerializationInfo"/> instance.
        /// </summary>
        /// <param name="info">The object containing all data elements of this structure.</param>
        /// <param name="context">Describes the source and destination of a given serialized stream.</param>
        /// <exception cref="T:System.ArgumentNullException">Throws if the provided <paramref name="info" /> instance is null.</exception>
        void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }
            info.AddValue("0", this.m_HotfixVersion);
            info.AddValue("1", this.m_InterfaceVersion);
            info.AddValue("2", this.m_MajorVersion);
            info.AddValue("3", this.m_MinorVersion);
            info.AddValue("4", this.m_Name);
            info.AddValue("5", this.m_OaName);
            info.AddValue("6", this.m_ServicePackVersion);
        }

        /// <summary>
        /// Returns an instance of <see cref="T:Siemens.Automation.ObjectFrame.Meta.IDataTypeInfo"/> for this structure.
        /// </summary>
        /// <param name="meta">The meta model that will be queried for our type.</param>
        /// <returns>An instance of <see cref="T:Siemens.Automation.ObjectFrame.Meta.IDataTypeInfo"/> if found, otherwise null.</returns>
        /// <exception cref="T:System.ArgumentNullException">Throws if the argument is null.</exception>
        Siemens.Automation.ObjectFrame.Meta.IDataTypeInfo Siemens.Automation.ObjectFrame.Private.IDynamicTypeInfo.GetDataType(Siemens.Automation.ObjectFrame.Meta.IMetaInfo meta)
        {
            if (meta == null)
            {
                throw new System.ArgumentNullException("meta");
            }
            return (meta as Siemens.Automation.ObjectFrame.Private.IMetaInfoSupport).GetCustomDataType(Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateCustomDataTypeId(10727937));
        }

        /// <summary>
        /// Clones this instance. 
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        object Siemens.Automation.ObjectFrame.Private.ICopyOnModifySupport.Clone()
        {
            return (this as Siemens.Automation.ObjectFrame.Private.ICopyOnModifySupport<Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryData>).Clone();
        }

        /// <summary>
        /// Clones this instance. 
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryData Siemens.Automation.ObjectFrame.Private.ICopyOnModifySupport<Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryData>.Clone()
        {
            return this;
        }

        /// <summary>
        /// Does nothing for this value type.
        /// </summary>
        void Siemens.Automation.ObjectFrame.Private.ICopyOnModifySupport.RemoveFromMemory()
        {
        }

        /// <summary>
        /// Compares the current object with another of the same type.
        /// </summary>
        /// <returns>A 32-bit signed integer that indicates the relative order of the objects being compared.</returns>
        /// <param name="obj">An object to compare with this instance.</param>
        public int CompareTo(object obj)
        {
            int returnValue = 0;
            if (obj == null)
            {
                returnValue = 1;
            }
            else
            {
                Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryData other = (Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryData)obj;
                returnValue = this.CompareTo(other);
            }
            return returnValue;
        }

        /// <summary>
        /// Compares the current object with another of the same type.
        /// </summary>
        /// <returns>A 32-bit signed integer that indicates the relative order of the objects being compared.</returns>
        /// <param name="o">An object to compare with this instance.</param>
        public int CompareTo(Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryData o)
        {
            int returnValue = 0;
            if (returnValue == 0)
            {
                returnValue = System.Collections.Comparer.Default.Compare(this.m_HotfixVersion, o.m_HotfixVersion);
            }
            if (returnValue == 0)
            {
                returnValue = System.Collections.Comparer.Default.Compare(this.m_InterfaceVersion, o.m_InterfaceVersion);
            }
            if (returnValue == 0)
            {
                returnValue = System.Collections.Comparer.Default.Compare(this.m_MajorVersion, o.m_MajorVersion);
            }
            if (returnValue == 0)
            {
                returnValue = System.Collections.Comparer.Default.Compare(this.m_MinorVersion, o.m_MinorVersion);
            }
            returnValue = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CompareStrings(returnValue, this.m_Name, o.m_Name);
            returnValue = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CompareStrings(returnValue, this.m_OaName, o.m_OaName);
            if (returnValue == 0)
            {
                returnValue = System.Collections.Comparer.Default.Compare(this.m_ServicePackVersion, o.m_ServicePackVersion);
            }
            return returnValue;
        }

        /// <summary>
        /// Gets an estimate of the size of this instance in memory in bytes.
        /// </summary>
        /// <returns>An estimate of the size of this instance in memory in bytes.</returns>
        int Siemens.Automation.ObjectFrame.Private.IManagedMemoryInfo.GetEstimatedSize()
        {
            return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.AlignedSize(8) + (System.IntPtr.Size + Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.EstimateSizeOfString(this.m_Name)) + (System.IntPtr.Size + Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.EstimateSizeOfString(this.m_OaName));
        }

        /// <summary>
        /// Compares the current instance with another object.
        /// </summary>
        /// <returns>True if the object is of the same type and the values of both instances are equal; otherwise, false.</returns>
        /// <param name="obj">An object to compare with this instance.</param>
        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != this.GetType())
            {
                return false;
            }
            return this.Equals((Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryData)obj);
        }

        /// <summary>
        /// Checks if the current instance equals another instance.
        /// </summary>
        /// <returns>True if the two instances are equal; otherwise, false</returns>
        /// <param name="obj">An object to compare with this instance.</param>
        public bool Equals(Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryData obj)
        {
            return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.EquateStructureMembers(Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.EquateStrings(Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.EquateStrings(Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.EquateStructureMembers(Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.EquateStructureMembers(Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.EquateStructureMembers(Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.EquateStructureMembers(true, this.m_HotfixVersion, obj.m_HotfixVersion), this.m_InterfaceVersion, obj.m_InterfaceVersion), this.m_MajorVersion, obj.m_MajorVersion), this.m_MinorVersion, obj.m_MinorVersion), this.m_Name, obj.m_Name), this.m_OaName, obj.m_OaName), this.m_ServicePackVersion, obj.m_ServicePackVersion);
        }

        /// <summary>
        /// Returns a value for hashing usage.
        /// </summary>
        /// <returns>A hashcode for the instance.</returns>
        public override int GetHashCode()
        {
            int hashCode = 0;
            hashCode += this.m_HotfixVersion.GetHashCode();
            hashCode += this.m_InterfaceVersion.GetHashCode();
            hashCode += this.m_MajorVersion.GetHashCode();
            hashCode += this.m_MinorVersion.GetHashCode();
            if (this.m_Name != null)
            {
                hashCode += this.m_Name.GetHashCode();
            }
            if (this.m_OaName != null)
            {
                hashCode += this.m_OaName.GetHashCode();
            }
            hashCode += this.m_ServicePackVersion.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// 
        ///             Hotfix version of the library in this version. This part is optional and does
        ///             not have to be increased for every identifier change, even if new library data is
        ///             submitted.
        ///           
        /// </summary>
        public byte HotfixVersion
        {
            get
            {
                return this.m_HotfixVersion;
            }
            set
            {
                this.m_HotfixVersion = value;
            }
        }

        /// <summary>
        /// 
        ///             Interface version of the library in this version. If library identifiers
        ///             are moved or renamed, the identifier change compatibility between different interface
        ///             versions is defined in the block library definition file.
        ///             If there is no XML definition it is assumed that cannot handle move and rename
        ///             events between different interface versions.
        ///           
        /// </summary>
        public int InterfaceVersion
        {
            get
            {
                return this.m_InterfaceVersion;
            }
            set
            {
                this.m_InterfaceVersion = value;
            }
        }

        /// <summary>
        /// 
        ///             Major version of the library in this version. Major changes in the library
        ///             that lead to a completely inconsistent situation where an upload into the HMI
        ///             tool will render the system unusable have to increment this version. This increment
        ///             is necessary for significant changes to the format of the library (removal or
        ///             addition of attributes, addition or removal of tables that have to be consistently
        ///             filled, total change of semantics of parameters). All blocks that were uploaded
        ///             for a specific major version of a library have to be checked against the new
        ///             major version. They load will not be possible.
        ///           
        /// </summary>
        public byte MajorVersion
        {
            get
            {
                return this.m_MajorVersion;
            }
            set
            {
                this.m_MajorVersion = value;
            }
        }

        /// <summary>
        /// 
        ///             Minor version of the library in this version. Minor changes are all changes
        ///             that are backwards compatible, meaning that old blocks can still be loaded.
        ///             Minor changes are tables or attributes that are added or removed, changes of
        ///             the semantics of tables or names.
        ///           
        /// </summary>
        public byte MinorVersion
        {
            get
            {
                return this.m_MinorVersion;
            }
            set
            {
                this.m_MinorVersion = value;
            }
        }

        /// <summary>
        /// 
        ///             Name of the library. The name of the library will be checked against the
        ///             name of the library in a block that is being loaded. If the library names do
        ///             not match the block is refused to load into the HMI tool.
        ///           
        /// </summary>
        /// <exception cref="T:System.ArgumentOutOfRangeException">Is thrown if the value is outside of the
        /// range.</exception>
        public string Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                if (value != null && value.Length > 128)
                {
                    throw new System.ArgumentOutOfRangeException("value", "Name");
                }
                this.m_Name = Siemens.Automation.ObjectFrame.Private.NormalizationHelper.Normalize(value);
            }
        }

        /// <summary>
        /// 
        ///             The full name as it will be shown in PROFIdrive objectalist.
        ///             Currently only ANSI (1-byte character encodings, WESTERN EUROPEAN) codepage
        ///             is supported
        ///             see http://msdn.microsoft.com/en-us/library/windows/desktop/dd317756(v=vs.85).aspx
        ///           
        /// </summary>
        /// <exception cref="T:System.ArgumentOutOfRangeException">Is thrown if the value is outside of the
        /// range.</exception>
        public string OaName
        {
            get
            {
                return this.m_OaName;
            }
            set
            {
                if (value != null && value.Length > 128)
                {
                    throw new System.ArgumentOutOfRangeException("value", "OaName");
                }
                this.m_OaName = Siemens.Automation.ObjectFrame.Private.NormalizationHelper.Normalize(value);
            }
        }

        /// <summary>
        /// 
        ///             Service pack version of the library in this version. This part is optional
        ///             and does not have to be increased for every identifier change, even if new library
        ///             data is submitted.
        ///           
        /// </summary>
        public byte ServicePackVersion
        {
            get
            {
                return this.m_ServicePackVersion;
            }
            set
            {
                this.m_ServicePackVersion = value;
            }
        }
    }
}
