/*
 * Registers itself as a singleton and holds one shared, settable row count, which is zero until
 * set.
 */
namespace Siemens.Welrator.PlcSim.Common
{
    public class GridService
    {
        public GridService()
        {
            this.RegisterSingleton();
        }

        public int NbOfAutoFillRows
        {
            get;
            set;
        }
    }
}
