using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.CommonGen
{
    /// <summary>
    /// Wraps raw chart objects in their business-logic decorators. Each Decorate method returns an
    /// object that is already decorated unchanged, so decorating twice never nests wrappers.
    /// </summary>
    public abstract class DccObjectBLFactory : IDccObjectBLFactory
    {
        public IDccObject DecorateObject(IDccObject dccObject)
        {
            // Cases are tested in order, so an object that implements several of these interfaces
            // takes the first match. IParameter wins over IPin, and IBlock wins over IChart.
            switch (dccObject)
            {
                case IParameter p:
                    return DecorateParameter(p);
                case IPin p:
                    return DecoratePin(p);
                case IDriveObject d:
                    return DecorateDriveObject(d);
                case IConnection c:
                    return DecorateConnection(c);
                case IBlock b:
                    return DecorateBlock(b);
                case IPinType b:
                    return DecoratePinType(b);
                // Only UExternalVariable instances reach DecorateExtvar. Any other
                // IExternalVariable falls through to the remaining cases and, unless it is an
                // IChart, is returned undecorated.
                case var _ when dccObject is UExternalVariable:
                {
                    var externalVariable = (UExternalVariable)dccObject;
                    return DecorateExtvar(externalVariable);
                }
                case IChart c:
                    return DecorateChart(c);
                default:
                    // Objects of unrecognized types pass through as they are.
                    return dccObject;
            }
        }
        public virtual IConnection DecorateConnection(IConnection decorandumConnection)
        {
            if (decorandumConnection is UConnection)
            {
                return decorandumConnection;
            }
            return new UConnection(decorandumConnection, this);
        }

        // ReSharper disable once MemberCanBePrivate.Global - The method is intended as public API to be overridden
        // (By an instance creation through a factory).
        public virtual IPin DecoratePin(IPin decorandumPin)
        {
            if (decorandumPin is UBlockPin)
            {
                return decorandumPin;
            }
            return new UBlockPin(decorandumPin, this);
        }

        // ReSharper disable once MemberCanBePrivate.Global - The method is intended as public API to be overridden
        // (By an instance creation through a factory).
        public virtual IDriveObject DecorateDriveObject(IDriveObject decorandumDriveObject)
        {
            if (decorandumDriveObject is UDriveObject)
            {
                return decorandumDriveObject;
            }
            return new UDriveObject(decorandumDriveObject, this);
        }

        // ReSharper disable once MemberCanBePrivate.Global - The method is intended as public API to be overridden
        // (By an instance creation through a factory).
        public virtual IBlock DecorateBlock(IBlock block)
        {
            if (block is UBlock)
            {
                return block;
            }
            return new UBlock(block, this);
        }

        // ReSharper disable once MemberCanBePrivate.Global - The method is intended as public API to be overridden
        // (By an instance creation through a factory).
        public virtual IExternalVariable DecorateExtvar(IExternalVariable externalVariable)
        {
            // By default external variables are not wrapped; derived factories may override this.
            return externalVariable;
        }

        // ReSharper disable once MemberCanBePrivate.Global - The method is intended as public API to be overridden
        // (By an instance creation through a factory).
        public virtual IPinType DecoratePinType(IPinType decorandumPinType)
        {
            if (decorandumPinType is UBlockPinType)
            {
                return decorandumPinType;
            }
            return new UBlockPinType(decorandumPinType, this);
        }

        /// <summary>
        /// Derived factories must supply the parameter decorator; there is no default wrapper.
        /// </summary>
        public abstract IParameter DecorateParameter(IParameter decorandumParameter);

        // ReSharper disable once MemberCanBePrivate.Global - The method is intended as public API to be overridden
        // (By an instance creation through a factory).
        public virtual IChart DecorateChart(IChart chart)
        {
            // By default charts are not wrapped; derived factories may override this.
            return chart;
        }
    }

}
