#pragma warning disable CA1822 // Mark members as static
#pragma warning disable CA1031 // Do not catch general exception types
#pragma warning disable CA2109 // Review visible event handlers
#pragma warning disable CA1805 // Do not initialize unnecessarily
#pragma warning disable RECS0036 // Explicit array creation expression can be replaced with an array initializer
#pragma warning disable RECS0090 // Explicit array creation expression can be replaced with an array initializer
using System.CodeDom.Compiler;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Private;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
namespace PEOFGC.Siemens.MC.Drives.Dcc.DccLogic.CoreModel
{
    /// <summary>
    /// Implementation of attribute set manager for IDcbBlockAttributeSet
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal sealed class IDcbBlockAttributeSetFactory : IAttributeSetFactory
    {
        /// <summary>
        /// Creates the actual attribute set
        /// </summary>
        public IAttributeSet CreateAttributeSet(ICoreObject obj)
        {
            return new IDcbBlockAttributeSetImplementation(obj);
        }
    }
    
    /// <summary>
    /// Implementation of IDcbBlockAttributeSet
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
    internal sealed class IDcbBlockAttributeSetImplementation : FixedAttributeSet, IDcbBlockAttributeSet
    {
        internal IDcbBlockAttributeSetImplementation(ICoreObject myCoreObject): base(myCoreObject, (AttributeSetId)10683649) {}
        public string DcbName
        {
            get
            {
                using(StateEnterForRead())
                {
                    return ProtectedGetAttributeString(0);
                }
            }
            set
            {
                ProtectedSetAttributeWithStateHandling(0, value, true, true, true);
            }
        }
    }
    
    /// <summary>
    /// Implementation of attribute set manager for IDccChartAdjustmentData
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal sealed class IDccChartAdjustmentDataFactory : IAttributeSetFactory
    {
        /// <summary>
        /// Creates the actual attribute set
        /// </summary>
        public IAttributeSet CreateAttributeSet(ICoreObject obj)
        {
            return new IDccChartAdjustmentDataImplementation(obj);
        }
    }
    
    /// <summary>
    /// Implementation of IDccChartAdjustmentData
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
    internal sealed class IDccChartAdjustmentDataImplementation : FixedAttributeSet, IDccChartAdjustmentData
    {
        internal IDccChartAdjustmentDataImplementation(ICoreObject myCoreObject): base(myCoreObject, (AttributeSetId)10724355) {}
        public CoreMap DccChartIDMappings
        {
            get
            {
                using(StateEnterForRead())
                {
                    return (CoreMap)ProtectedGetAttribute(0);
                }
            }
            set
            {
                ProtectedSetAttributeWithStateHandling(0, value, true, true, true);
            }
        }
        public CoreMap DccConnections
        {
            get
            {
                using(StateEnterForRead())
                {
                    return (CoreMap)ProtectedGetAttribute(1);
                }
            }
            set
            {
                ProtectedSetAttributeWithStateHandling(1, value, true, true, true);
            }
        }
        public CoreMap DccParameterValues
        {
            get
            {
                using(StateEnterForRead())
                {
                    return (CoreMap)ProtectedGetAttribute(2);
                }
            }
            set
            {
                ProtectedSetAttributeWithStateHandling(2, value, true, true, true);
            }
        }
    }
    
    /// <summary>
    /// Implementation of attribute set manager for IDccChartData
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal sealed class IDccChartDataFactory : IAttributeSetFactory
    {
        /// <summary>
        /// Creates the actual attribute set
        /// </summary>
        public IAttributeSet CreateAttributeSet(ICoreObject obj)
        {
            return new IDccChartDataImplementation(obj);
        }
    }
    
    /// <summary>
    /// Implementation of IDccChartData
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
    internal sealed class IDccChartDataImplementation : FixedAttributeSet, IDccChartData
    {
        internal IDccChartDataImplementation(ICoreObject myCoreObject): base(myCoreObject, (AttributeSetId)10723842) {}
        public CoreMap CompileResult
        {
            get
            {
                using(StateEnterForRead())
                {
                    return (CoreMap)ProtectedGetAttribute(0);
                }
            }
            set
            {
                ProtectedSetAttributeWithStateHandling(0, value, true, true, true);
            }
        }
        public CoreMap DcbLibraries
        {
            get
            {
                using(StateEnterForRead())
                {
                    return (CoreMap)ProtectedGetAttribute(1);
                }
            }
            set
            {
                ProtectedSetAttributeWithStateHandling(1, value, true, true, true);
            }
        }
        public CoreMap DccParameterDescriptions
        {
            get
            {
                using(StateEnterForRead())
                {
                    return (CoreMap)ProtectedGetAttribute(2);
                }
            }
            set
            {
                ProtectedSetAttributeWithStateHandling(2, value, true, true, true);
            }
        }
        public CoreArrayString NVRamBlockHashes
        {
            get
            {
                using(StateEnterForRead())
                {
                    return (CoreArrayString)ProtectedGetAttribute(3);
                }
            }
            set
            {
                ProtectedSetAttributeWithStateHandling(3, value, true, true, true);
            }
        }
    }

    /// <summary>
    /// Implementation of attribute set manager for IDccChartSourceData
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal sealed class IDccChartSourceDataFactory : IAttributeSetFactory
    {
        /// <summary>
        /// Creates the actual attribute set
        /// </summary>
        public IAttributeSet CreateAttributeSet(ICoreObject obj)
        {
            return new IDccChartSourceDataImplementation(obj);
        }
    }
    
    /// <summary>
    /// Implementation of IDccChartSourceData
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
    internal sealed class IDccChartSourceDataImplementation : FixedAttributeSet, IDccChartSourceData
    {
        internal IDccChartSourceDataImplementation(ICoreObject myCoreObject): base(myCoreObject, (AttributeSetId)10724098) {}
        public CoreBlob AuthenticationTag
        {
            get
            {
                using(StateEnterForRead())
                {
                    return (CoreBlob)ProtectedGetAttribute(0);
                }
            }
            set
            {
                ProtectedSetAttributeWithStateHandling(0, value, true, true, true);
            }
        }
        public CoreBlob Data
        {
            get
            {
                using(StateEnterForRead())
                {
                    return (CoreBlob)ProtectedGetAttribute(1);
                }
            }
            set
            {
                ProtectedSetAttributeWithStateHandling(1, value, true, true, true);
            }
        }
        public string EncryptionID
        {
            get
            {
                using(StateEnterForRead())
                {
                    return ProtectedGetAttributeString(2);
                }
            }
            set
            {
                ProtectedSetAttributeWithStateHandling(2, value, true, true, true);
            }
        }
        public CoreBlob InitializationVector
        {
            get
            {
                using(StateEnterForRead())
                {
                    return (CoreBlob)ProtectedGetAttribute(3);
                }
            }
            set
            {
                ProtectedSetAttributeWithStateHandling(3, value, true, true, true);
            }
        }
        public CoreBlob Salt
        {
            get
            {
                using(StateEnterForRead())
                {
                    return (CoreBlob)ProtectedGetAttribute(4);
                }
            }
            set
            {
                ProtectedSetAttributeWithStateHandling(4, value, true, true, true);
            }
        }
    }

    /// <summary>
    /// Implementation of attribute set manager for IDccUndoRedoRegister
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal sealed class IDccUndoRedoRegisterFactory : IAttributeSetFactory
    {
        /// <summary>
        /// Creates the actual attribute set
        /// </summary>
        public IAttributeSet CreateAttributeSet(ICoreObject obj)
        {
            return new IDccUndoRedoRegisterImplementation(obj);
        }
    }
    
    /// <summary>
    /// Implementation of IDccUndoRedoRegister
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
    internal sealed class IDccUndoRedoRegisterImplementation : FixedAttributeSet, IDccUndoRedoRegister
    {
        internal IDccUndoRedoRegisterImplementation(ICoreObject myCoreObject): base(myCoreObject, (AttributeSetId)10723728) {}
        public string DomainObjectType
        {
            get
            {
                using(StateEnterForRead())
                {
                    return ProtectedGetAttributeString(0);
                }
            }
            set
            {
                ProtectedSetAttributeWithStateHandling(0, value, true, true, true);
            }
        }
    }

    /// <summary>
    /// Factory for DcbLibraryData
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Names of generated classes start with 'u'")]
    internal sealed class DcbLibraryDataFactory: IStructureFactory
    {
        /// <summary>
        /// Creates the actual structure
        /// </summary>
        public object CreateStructure() => new DcbLibraryData();
    }
}

#pragma warning restore CA1822 // Mark members as static
#pragma warning restore CA1031 // Do not catch general exception types
#pragma warning restore CA2109 // Review visible event handlers
#pragma warning restore CA1805 // Do not initialize unnecessarily
#pragma warning restore RECS0036 // Explicit array creation expression can be replaced with an array initializer
#pragma warning restore RECS0090 // Explicit array creation expression can be replaced with an array initializer
