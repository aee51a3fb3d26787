/*
 * Wires the full address encoder chain and a header encoder for the Monitor job type into a new
 * MonitorRequest that reports results to the given listeners.
 */
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Job;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Request
{
	public class MonitorRequestFactory
	{
		internal MonitorRequest Create(Listeners handleResults)
		{
			MonitorAddressEncoder monitorAddressEncoder = new MonitorAddressEncoder(new DataAddressEncoder(new Mc7AddressEncoder(new Mc7SmallAddressEncoder(), new Mc7DataBlockAddressEncoder(), new Mc7TimerCounterAddressEncoder(new Mc7ImmediateEncoder()))));
			RequestHeaderEncoder requestHeaderEncoder = new RequestHeaderEncoder(PlusJobType.Monitor);
			return new MonitorRequest(monitorAddressEncoder, requestHeaderEncoder, handleResults);
		}
	}
}
