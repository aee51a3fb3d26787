/*
 * Compiles the charts of selected drive objects on one device and stores the results as
 * compilation result files through ParameterManager. Init keeps the racks of those command objects
 * whose drive object belongs to the device found from compileData.CompileBase. Compile then works
 * on that list, so Init must run first. Compile clears old results and compiles each drive
 * object's charts. Only if every chart succeeds does it write a signed project XML, the exported
 * chart container sources, a compatibility descriptor, a dummy chart and a marker file, all stored
 * under the name of the first chart found, while a temporary staging folder holds the exported
 * sources until Compile returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Siemens.Automation.Basics.Mapping;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Export;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration;
using Siemens.Welrator.ES.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.MC.Drives.Dcc.DccLogic.Compile
{
	internal class CompileService : AbstractDlcBase, ICompile
	{
		/// <summary>
		/// Path of the packed archive that ReadDummyFromMpk combines with the directory from
		/// Utilities and decrypts to get the dummy chart file named on the next line.
		/// </summary>
		private const string s_DummyChartMpkPath = @"Data\DCC\Siemens.MC.Drives.Dcc.DccLogic.mpk";
		private const string s_DummyChartFileName = "OE_README_V17.dcc";
		/// <summary>
		/// Card path for the dummy chart when no container breaks compatibility; StoreDummyChart
		/// swaps the extension when that flag is set, giving CFOCON\TIADCC\INFO_001.dcc.
		/// </summary>
		private const string s_InactiveDummyChartPathOnCard = "CFOCON\\TIADCC\\INFO_001.D2C";

		private IMessagePathFactory m_MessagePathFactory;
		/// <summary>
		/// Racks collected by Init. The list starts empty, so Compile on a fresh instance without
		/// Init deletes nothing, finds no chart and returns Successful.
		/// </summary>
		private List<ICoreObject> m_CoreObjects = new List<ICoreObject>();

		public long CalculateTotalCompileSize(int id)
		{
			// We don't know anything about the sizes
			return 0;
		}

		public bool CanCalculateTotalCompileSize(int id)
		{
			// We don't know anything about the sizes
			return false;
		}

		/// <summary>
		/// Throws when command, compileData or command.CommandObjects is null. If the compile base
		/// does not lead to a device, it returns without assigning m_CoreObjects or
		/// m_MessagePathFactory, so whatever they held before stays in place.
		/// </summary>
		public void Init(int id, ICommand command, IMessagePathFactory messagePathFactory, IDomainServiceProcessState domainServiceProcessState, ICompileData compileData, ICompileCommonData compileCommonData)
		{
			Argument.VerifyNotNull(command, "command");
			Argument.VerifyNotNull(compileData, "compileData");

			if (command.CommandObjects == null)
			{
				throw new ArgumentException("CommandObject cannot be null!");
			}

			// Store the unique drive objects of all command objects that we got.
			HashSet<ICoreObject> driveObjects = new HashSet<ICoreObject>();

			// Compile only for the currently selected device.
			ICoreObject device = DccDeviceNavigation.GetDevice(compileData.CompileBase);
			if (device == null || !UDevice.IsDevice(device))
			{
				return;
			}

			foreach (ICoreObject commandObject in command.CommandObjects)
			{
				// Only rack objects count; each rack is mapped to its drive object and kept when
				// that drive object's device equals the selected one, so command objects of other
				// devices are dropped.
				if (commandObject.IsRack())
				{
					var driveObject = new UDriveObject(DccDeviceNavigation.GetDriveObject(commandObject));
					if (driveObject.Device.Equals(device))
					{
						// The rack itself is stored, not the drive object; later steps map it back
						// through DccDeviceNavigation.GetDriveObject, and the HashSet drops a rack
						// passed twice.
						driveObjects.Add(commandObject);
					}
				}
			}

			m_CoreObjects = new List<ICoreObject>(driveObjects);
			m_MessagePathFactory = messagePathFactory;
		}

		/// <summary>
		/// Returns the last failing status of the per-rack chart compile, otherwise the first
		/// failing status among project XML, container export and marker file, in that order.
		/// </summary>
		public CompileReturnValue Compile(int id)
		{
			CompileReturnValue status = CompileReturnValue.Successful;

			// Results of every chart on every rack are deleted up front, before any compile step
			// can return early.
			DeletePreviousCompileResult(m_CoreObjects);

			// Staging folder for exported chart sources; the finally block deletes it on every
			// exit path, including early returns and exceptions.
			string stagingDirectory = Utilities.CreateUniqueTempFolder("CFOCON");
			try
			{

				// generate the compile result
				foreach (ICoreObject driveObjectRack in m_CoreObjects)
				{
					CompileReturnValue compileStatus = CompileCharts(driveObjectRack);

					if (compileStatus != CompileReturnValue.Successful)
					{
						status = compileStatus;
					}
				}

				// Any chart failure stops here, so none of the shared files below are written.
				if (status != CompileReturnValue.Successful)
				{
					return status;
				}

				// The first chart across the racks, in list order, is the one under whose name
				// every shared result file is stored.
				IDomainObject firstChart = GetFirstChartUnderDriveObjects(m_CoreObjects);

				if (firstChart == null)
				{
					// If there are not even DriveObjects under the compiled hardware
					// config (for example after selecting only Controller for download),
					// return without doing compilation with the partial artifacts or signing it.
					return status;
				}

				UChart uFirstChart = new UChart(firstChart);

				status = CompileProjectXml(m_CoreObjects, uFirstChart);
				if (status != CompileReturnValue.Successful)
				{
					return status;
				}

				status = ExportChartContainers(m_CoreObjects, uFirstChart, stagingDirectory);
				if (status != CompileReturnValue.Successful)
				{
					return status;
				}

				// Reached only when every earlier step succeeded; its status becomes the result of
				// Compile.
				status = MarkIncompatibleWithStarter(uFirstChart);

				return status;
			}
			finally
			{
				FileSystemUtils.SafeDirectoryDelete(stagingDirectory);
			}
		}

		public void Dispose(int id)
		{
		}

		/// <summary>
		/// It exports every container, under all the DriveObject. It stores the compiled files, in respective chart containers under
		/// the specific DriveObject path.
		/// </summary>
		private CompileReturnValue ExportChartContainers(List<ICoreObject> driveObjects, UChart uFirstChart, string outputDirectory)
		{
			// don't specialize the ParameterManager further, as the reads and writes in a single
			// compile go to different DriveObjects (Containers)
			ParameterManager paramManager = new ParameterManager(WorkingContext, uFirstChart.DriveObject.CoreObject);

			// Keys are card paths built as CFOCON\TIADCC\ plus the source name; Add throws if two
			// drive objects produce the same source name.
			IDictionary<string, byte[]> compilationResults = new Dictionary<string, byte[]>();

			// Set when any container uses a compatibility-breaking feature; it changes both the
			// stored source extensions and the dummy chart path.
			bool shouldBreakCompatibilityWithPreV17 = false;

			foreach (ICoreObject driveObjectRack in driveObjects)
			{
				ICoreObject driveCoreObject = DccDeviceNavigation.GetDriveObject(driveObjectRack);

				UDriveObject driveObject = new UDriveObject(driveCoreObject);
				IDomainObject chartContainerDomainObject = driveObject.GetResourceData(WorkingContext);
				IList<IDomainObject> charts = driveObject.GetCharts(WorkingContext).ToList();

				// Drive objects with no container or no charts are skipped and contribute no file.
				if (chartContainerDomainObject != null && charts.Count > 0)
				{
					string sourceName = DccSourceHelper.GetDccSourceName(driveObject.DriveObjectId);
					string dccSourcePath = Path.Combine(outputDirectory, sourceName);
					string exportName = "CFOCON\\TIADCC\\" + sourceName;

					// Export writes into the staging folder; a non-zero return aborts with Error
					// before any source has been stored, since storing happens after the loop.
					if (DccChartExporter.Export(WorkingContext, dccSourcePath, chartContainerDomainObject, charts, ExportOptions.Silent) != 0)
					{
						return CompileReturnValue.Error;
					}

					// The content is kept in memory because the file name to store under depends
					// on the flag, which is only final after all containers are checked.
					byte[] fileContent = File.ReadAllBytes(dccSourcePath);

					compilationResults.Add(exportName, fileContent);

					if (UsesCompatibilityBreakingV17Feature(chartContainerDomainObject))
					{
						// all containers are broken if at least one breaks
						shouldBreakCompatibilityWithPreV17 = true;
					}
				}
			}

			// Stored under the first chart's name, so that one chart carries the sources of all
			// containers.
			StoreSourceFiles(uFirstChart, paramManager, compilationResults, shouldBreakCompatibilityWithPreV17);

			StoreDccCompatibilityDescriptorFile(uFirstChart, paramManager);

			return StoreDummyChart(uFirstChart, paramManager, shouldBreakCompatibilityWithPreV17);
		}

		/// <summary>
		/// When the flag is set, Path.ChangeExtension replaces whatever extension the key has with
		/// .d2c, or appends it if there is none; otherwise keys are stored unchanged.
		/// </summary>
		private static void StoreSourceFiles(UChart uFirstChart, ParameterManager paramManager, IDictionary<string, byte[]> compilationResults, bool shouldBreakCompatibilityWithPreV17)
		{
			foreach (KeyValuePair<string, byte[]> kvp in compilationResults)
			{
				string path = kvp.Key;

				if (shouldBreakCompatibilityWithPreV17)
				{
					path = Path.ChangeExtension(path, ".d2c");
				}

				paramManager.StoreCompilationResultFile(uFirstChart.Name, path, kvp.Value);
			}
		}

		/// <summary>
		/// Compiles all charts of one rack's drive object and persists their binaries through
		/// AcxDccPartDataCompileDataPersistency. Returns Successful when there are no charts and
		/// Error when any chart fails; consistency information is stored only when every chart
		/// compiled.
		/// </summary>
		private CompileReturnValue CompileCharts(ICoreObject driveCoreObjectRack)
		{
			ICoreObject driveCoreObject = DccDeviceNavigation.GetDriveObject(driveCoreObjectRack);
			UDriveObject driveObject = new UDriveObject(driveCoreObject);
			ParameterManager paramManager = new ParameterManager(WorkingContext, driveObject.CoreObject);

			CompileReturnValue status = CompileReturnValue.Successful;

			List<IDomainObject> charts = driveObject.GetCharts(WorkingContext).ToList();
			if (!charts.Any())
			{
				// no codegen when no charts available (nor a chart container)
				return CompileReturnValue.Successful;
			}

			// The container GUID is read once and stored with each chart's result data before that
			// chart is compiled, so failing charts get it too.
			UChartContainer uChartContainer = new UChartContainer(driveObject.GetResourceData(WorkingContext));
			Guid containerGuid = uChartContainer.InstanceGuid;

			// don't export faulty charts
			bool hasAnyError = false;

			// Stays true until some chart's binaries are persisted, so the first chart that
			// compiles successfully, not necessarily the first in the list, is the one flagged as
			// first to PersistYdbFiles.
			bool isChartFirstOfChartContainer = true;
			ICompileDataPersistency compileDataPersistency = new AcxDccPartDataCompileDataPersistency(paramManager);
			foreach (IDomainObject chartDomainObject in charts)
			{
				UChart uChart = new UChart(chartDomainObject);
				IDccMessagePathFactory dccMessagePathFactory = new CompileMessagePathFactory(m_MessagePathFactory, GetBrowsableFromCoreObject(driveCoreObject));
				CompileMessageCollector compileMessageCollector = new CompileMessageCollector(uChart, dccMessagePathFactory);
				IDictionary<string, byte[]> binaries = null;

				paramManager.StoreCompilationResultData(uChart.Name, SinamicsTargetAttributes.s_InstanceGuid, containerGuid);

				if (CompileLogic.PreCompile(WorkingContext, uChart, compileMessageCollector))
				{
					// Know-how protected charts are not compiled again; their stored compile
					// result is reused, and a null or empty stored result leaves binaries null,
					// which counts as an error below.
					if (uChart.IsChartKnowHowProtected)
					{
						IDictionary<string, byte[]> precompiledCompileResult = uChart.UDccChartData.Value.CompileResult;

						if (precompiledCompileResult != null && precompiledCompileResult.Count > 0)
						{
							binaries = precompiledCompileResult;
						}
					}
					else
					{
						binaries = CompileLogic.CompileChart(uChart, compileMessageCollector, WorkingContext);
					}
				}

				// A failed PreCompile also leaves binaries null and ends up here; the loop still
				// goes on with the next chart.
				if (binaries == null || compileMessageCollector.HasError)
				{
					hasAnyError = true;
					status = CompileReturnValue.Error;
				}
				else
				{
					CompileLogic.PersistYdbFiles(uChart, compileDataPersistency, isChartFirstOfChartContainer, binaries);

					isChartFirstOfChartContainer = false;
				}

				// Messages are shown for every chart, whether it succeeded or not.
				compileMessageCollector.ShowMessages();
			}

			if (!hasAnyError)
			{
				CalculateAndStoreConsistencyInformation(driveObject, charts);
			}

			return status;
		}

		/// <summary>
		/// Yields null when the core object does not implement IBrowsable.
		/// </summary>
		private IBrowsable GetBrowsableFromCoreObject(ICoreObject coreObject)
		{
			return coreObject as IBrowsable;
		}

		private void CalculateAndStoreConsistencyInformation(UDriveObject driveObject, List<IDomainObject> charts)
		{
			ConsistencyInfo.CalculateAndStoreConsistencyInformation(driveObject, charts);
		}

		/// <summary>
		/// Generates the used-types XML for all racks into a memory stream, signs it and stores the
		/// result as CFOCON\PROJECT.XML under the first chart. Only exceptions accepted by
		/// ExceptionHandlerForSQ.IsFileException become Error; any others propagate.
		/// </summary>
		private CompileReturnValue CompileProjectXml(List<ICoreObject> driveObjects, UChart uFirstChart)
		{
			CompileReturnValue status = CompileReturnValue.Successful;

			try
			{
				string comment = CreateCommentForSignature();

				// Passed by ref, so Generate may replace it; the finally disposes whatever stream
				// the variable holds at that point.
				MemoryStream stream = new MemoryStream();
				try
				{
					// create the export xml
					UsedXmlTypesCollector.Generate(WorkingContext, driveObjects, ref stream);

					// prepare xml file to get signed
					XmlSigner xmlSigner = new XmlSigner(stream, comment);
					xmlSigner.SignXml();

					ParameterManager paramManager = new ParameterManager(WorkingContext, uFirstChart.DriveObject.CoreObject);
					// The stored bytes come from xmlSigner.InputStream after SignXml, not from the
					// local stream variable.
					PersistProjectXmlFile(uFirstChart, paramManager, xmlSigner.InputStream);
				}
				finally
				{
					stream.Dispose();
				}
			}
			// Possible exceptions in XmlSigner
			catch (Exception exc) when (ExceptionHandlerForSQ.IsFileException(exc))
			{
				status = CompileReturnValue.Error;
			}

			return status;
		}

		private static string CreateCommentForSignature()
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			string productName = ((AssemblyProductAttribute)assembly.GetCustomAttribute(typeof(AssemblyProductAttribute))).Product;
			string version = ((AssemblyFileVersionAttribute)assembly.GetCustomAttribute(typeof(AssemblyFileVersionAttribute))).Version;
			return productName + " V" + version + " SINAMICS DCC";
		}

		/// <summary>
		/// Copies the whole stream byte by byte from position 0, whatever position the signer left
		/// it at, and stores it under the given chart's name.
		/// </summary>
		private static void PersistProjectXmlFile(UChart uChart, ParameterManager paramManager, MemoryStream projectXmlStream)
		{
			byte[] projectXmlBytes = new byte[projectXmlStream.Length];
			projectXmlStream.Position = 0;
			for (int i = 0; i < projectXmlStream.Length; ++i)
			{
				projectXmlBytes[i] = (byte)projectXmlStream.ReadByte();
			}

			paramManager.StoreCompilationResultFile(uChart.Name, "CFOCON\\PROJECT.XML", projectXmlBytes);
		}

		/// <summary>
		/// Stores a fixed byte sequence as CFOCON\SDRPROJ.TXT under the first chart; exceptions
		/// accepted by ExceptionHandlerForSQ.IsException become Error.
		/// </summary>
		private CompileReturnValue MarkIncompatibleWithStarter(UChart uFirstChart)
		{
			CompileReturnValue status = CompileReturnValue.Successful;
			try
			{
				byte[] siemensPseudoFirmwareDesignationInASCII = { 0x54, 0x49, 0x41, 0x20, 0x44, 0x43, 0x43 };

				ParameterManager paramManager = new ParameterManager(WorkingContext, uFirstChart.DriveObject.CoreObject);
				paramManager.StoreCompilationResultFile(uFirstChart.Name, "CFOCON\\SDRPROJ.TXT", siemensPseudoFirmwareDesignationInASCII);
			}
			catch (Exception exception) when (ExceptionHandlerForSQ.IsException(exception))
			{
				DummyFunctionForSQ.EmptyExceptionSink(exception);

				status = CompileReturnValue.Error;
			}

			return status;
		}

		private static bool UsesCompatibilityBreakingV17Feature(IDomainObject chartContainerDomainObject)
		{
			var chartContainer = new UChartContainer(chartContainerDomainObject);

			// so far only KHP is breaking compatibility
			if (chartContainer.ContainsKHPdChart)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// activated picks .dcc instead of .D2C for the card path; failures in reading or storing
		/// that IsException accepts yield Error instead of propagating.
		/// </summary>
		private CompileReturnValue StoreDummyChart(UChart uFirstChart, ParameterManager paramManager, bool activated)
		{
			CompileReturnValue status = CompileReturnValue.Successful;
			try
			{
				byte[] dummyFileContent = ReadDummyFromMpk();

				string path = s_InactiveDummyChartPathOnCard;

				if (activated)
				{
					path = Path.ChangeExtension(path, ".dcc");
				}

				paramManager.StoreCompilationResultFile(uFirstChart.Name, path, dummyFileContent);
			}
			catch (Exception exception) when (ExceptionHandlerForSQ.IsException(exception))
			{
				DummyFunctionForSQ.EmptyExceptionSink(exception);

				status = CompileReturnValue.Error;
			}

			return status;
		}

		/// <summary>
		/// Create a file which indicates compatibility to the NCK.
		/// </summary>
		private CompileReturnValue StoreDccCompatibilityDescriptorFile(UChart uFirstChart, ParameterManager paramManager)
		{
			const string descriptorCard = @"CFOCON\TIADCC\DCCESINFO.TXT";
			const string descriptorFileContent = @"17.00.00.00;17.00.00.00;\n"; // compatible to V17, min V17

			CompileReturnValue status = CompileReturnValue.Successful;
			try
			{
				byte[] taggedAsCompatibleWithV17 = Encoding.UTF8.GetBytes(descriptorFileContent);
				paramManager.StoreCompilationResultFile(uFirstChart.Name, descriptorCard, taggedAsCompatibleWithV17);
			}
			catch (Exception exception) when (ExceptionHandlerForSQ.IsException(exception))
			{
				DummyFunctionForSQ.EmptyExceptionSink(exception);

				status = CompileReturnValue.Error;
			}

			return status;
		}

		/// <summary>
		/// Decrypts the archive into a fresh temp folder and reads the dummy chart file from it;
		/// the folder is deleted even when decryption or reading throws.
		/// </summary>
		private static byte[] ReadDummyFromMpk()
		{
			string workingDirectory = Utilities.CreateUniqueTempFolder("dummy");
			try
			{
				MpkHelper.DecryptMpkToDirectory(Path.Combine(Utilities.GetTiaDirectory(), s_DummyChartMpkPath), workingDirectory);
				return File.ReadAllBytes(Path.Combine(workingDirectory, s_DummyChartFileName));
			}
			finally
			{
				FileSystemUtils.SafeDirectoryDelete(workingDirectory);
			}
		}

		/// <summary>
		/// Deletes stored results by chart name, for each chart currently found under each rack's
		/// drive object.
		/// </summary>
		private void DeletePreviousCompileResult(List<ICoreObject> driveObjects)
		{
			foreach (ICoreObject rack in driveObjects)
			{
				ICoreObject driveCoreObject = DccDeviceNavigation.GetDriveObject(rack);
				ParameterManager paramManager = new ParameterManager(WorkingContext, driveCoreObject);
				UDriveObject driveObject = new UDriveObject(driveCoreObject);
				foreach (UChart uChart in driveObject.GetUCharts(WorkingContext))
				{
					paramManager.DeleteCompilationResult(uChart.Name);
				}
			}
		}

		/// <summary>
		/// Scans racks in list order and returns the first chart of the first drive object that has
		/// any, or null when none has one.
		/// </summary>
		private IDomainObject GetFirstChartUnderDriveObjects(List<ICoreObject> driveCoreObjectRacks)
		{
			foreach (ICoreObject driveObjectRack in driveCoreObjectRacks)
			{
				UDriveObject driveObject = new UDriveObject(DccDeviceNavigation.GetDriveObject(driveObjectRack));
				if (driveObject.GetCharts(WorkingContext).TryGetFirst(out IDomainObject chartDomainObject))
				{
					return chartDomainObject;
				}
			}

			return null;
		}
	}
}
