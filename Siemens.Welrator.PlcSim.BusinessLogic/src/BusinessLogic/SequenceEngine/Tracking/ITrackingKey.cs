/*
 * Key describing a tracked row: address area, bit offset and width, tag with its validity, and a
 * time value.
 */
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine.Tracking;

public interface ITrackingKey
{
	Area AddressArea { get; set; }

	long BitOffset { get; set; }

	long BitWidth { get; set; }

	string Tag { get; set; }

	bool TagIsValid { get; set; }

	int Time { get; set; }
}
