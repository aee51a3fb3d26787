using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Versioning;

namespace Siemens.MC.Drives.Dcc.DccLogic.Compatibility
{
	/// <summary>
	/// Provides Information about suitability of a CoreObject to run as DCC node.
	/// </summary>
	public static class TiaDccCompatibleDeviceInfo
	{
		/// <summary>
		/// Entry point for all DCC and Tia needs to decide if a node is DCC capable
		/// </summary>
		/// <param name="driveObject"> CoreObject inside the device (e.g. drive domain object).</param>
		/// <param name="wc"> The working context.</param>
		/// <returns> true if the node is/runs as DCC node/supports DCC, i.e. </returns>
		public static bool IsDccActuallySupported(ICoreObject driveObject, IWorkingContext wc)
		{
			ArgumentForSQ.VerifyNotNull(driveObject, "driveObject"); 
			// The checks run from the device down: device object, node type, then firmware
			// version. The first failing check returns false.
			ICoreObject deviceCore = DccDeviceNavigation.GetDevice(driveObject, null);
			if (deviceCore == null || !UDevice.IsDevice(deviceCore)) return false;
			if (!IsDeviceCompatibleToDcbLib(driveObject, wc)) return false;
			if (!IsDeviceVersionApprovedForDccSupport(deviceCore, wc)) return false; // Cover the case of Chart created, but compiled / down-loaded with incompatible node version.
			return true;
		}

		public static bool IsThirdGenDevice(ICoreObject anyCoreObject, IWorkingContext wc)
		{
			// Any device whose node type is not in the supported set counts as third generation
			// here, including when no main target data is found.
			return !IsDeviceCompatibleToDcbLib(anyCoreObject, wc);
		}

		private static bool IsDeviceCompatibleToDcbLib(ICoreObject anyCoreObject, IWorkingContext wc)
		{
			// Null input or missing main target data gives false.
			if (anyCoreObject == null) return false;
			ICoreObject mainNonProgrammableTargetData = DccDeviceNavigation.GetMainNonProgrammableTargetData(anyCoreObject);
			if (mainNonProgrammableTargetData == null) return false;
			ushort nodeTypeId = UMainNonProgramableTarget.GetNodeTypeId(wc, mainNonProgrammableTargetData);
			return s_DcbLibSupportedNodeIds.Contains((nodeTypeId));
		}

		/// <summary>
		/// Node type ids accepted for the block library, compared as ushort.
		/// </summary>
		private static readonly HashSet<ushort> s_DcbLibSupportedNodeIds = new HashSet<ushort>(new List<ushort>
																		{
																			(ushort) NodeIdentification.CU310_2DP_PN2_2, (ushort) NodeIdentification.CU310_2DP,
																			(ushort) NodeIdentification.CU310_2DP_PN, (ushort) NodeIdentification.CU310_2PN,
																			(ushort) NodeIdentification.PAC_Chart
																		}
																		);

		private static bool IsDeviceVersionApprovedForDccSupport(ICoreObject deviceCore, IWorkingContext wc)
		{
			ArgumentForSQ.VerifyNotNull(deviceCore, "deviceCore"); 
			UDevice wrappedDevice = new UDevice(deviceCore);
			System.Version firmwareVersion = wrappedDevice.GetFirmwareVersion(wc);
			// A device without a firmware version is never approved.
			if (firmwareVersion == null) return false;
			DccVersion version = new DccVersion(firmwareVersion.Major, firmwareVersion.Minor, firmwareVersion.Build, 0);
			return SinamicsFwVersionInfo.ApprovedMinimumFwVersionForDccSupport <= version;
		}
	}
}
