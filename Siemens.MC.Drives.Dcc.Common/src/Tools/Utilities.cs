using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading.Tasks;

using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ProjectManager;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using ITiaProject = Siemens.Automation.ProjectManager.ITiaProject;

namespace Siemens.MC.Drives.Dcc.Common.Tools
{
    /// <summary>
    /// Class with general useful methods.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Name of the temporary folder of a project.
        /// </summary>
        public const string s_ProjectTempFolderName = "TMP";

        #region Methods

        /// <summary>
        /// Helper function
        /// generates and saves FunctionChartsFrame
        /// </summary>
        /// <returns></returns>
        public static IFunctionChartsFrame LoadFunctionChartsFrame(this IWorkingContext workingContext)
        {
            // Check arguments
            ArgumentForSQ.VerifyNotNull(workingContext, "workingContext");

            IFunctionChartsFrame functionChartsFrame = workingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Logic.FunctionChartsFrame") as IFunctionChartsFrame;

            if (functionChartsFrame == null)
            {
                throw new InvalidOperationException("IFunctionChartsFrame not available");
            }

            return functionChartsFrame;
        }

        /// <summary>
        /// loads target broker
        /// </summary>
        /// <param name="workingContext">working context of caller</param>
        /// <returns>ITargetBroker</returns>
        public static ITargetBroker LoadTargetBroker(this IWorkingContext workingContext)
        {
            // Check arguments
            ArgumentForSQ.VerifyNotNull(workingContext, "workingContext");

            return workingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Logic.TargetBroker", false) as ITargetBroker;
        }

        /// <summary>
        /// Helper function
        /// returns an IDataTypeTools
        /// </summary>
        /// <returns></returns>
        [FunctionForSQ.FunctionShouldNotBeTooLong(LimitMethodLength = 64)]
        public static IDataTypeTools LoadCfcDataTypeTools(this IWorkingContext workingContext)
        {
            return LoadFunctionChartsFrame(workingContext).DataTypeTools;
        }

        /// <summary>
        /// get working context from service provider object
        /// using IWorkingContextProvider service
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public static IWorkingContext GetWorkingContext(this IServiceProvider serviceProvider)
        {
            if (serviceProvider == null)
            {
                return null;
            }

            IWorkingContextProvider workingContextProvider = serviceProvider.GetService(typeof(IWorkingContextProvider)) as IWorkingContextProvider;
            if (workingContextProvider == null)
            {
                return null;
            }

            return workingContextProvider.WorkingContext;
        }

        /// <summary>
        /// Get working context from core object.
        /// </summary>
        /// <param name="coreObject">Core object</param>
        /// <returns>Working context</returns>
        public static IWorkingContext GetWorkingContextOfCoreObject(this ICoreObject coreObject)
        {
            return ((IWorkingContextProvider)coreObject.GetService(typeof(IWorkingContextProvider))).WorkingContext;
        }

        /// <summary>
        /// Helper function
        /// generates and saves a CommandProcessor
        /// </summary>
        /// <param name="workingContext">working context</param>
        /// <returns>command processor</returns>
        public static ICommandProcessor LoadCommandProcessor(this IWorkingContext workingContext)
        {
            // Check arguments
            ArgumentForSQ.VerifyNotNull(workingContext, "workingContext");

            ICommandProcessor commandProcessor = workingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;

            if (commandProcessor == null)
            {
                throw new System.InvalidOperationException("ICommandProcessor not available");
            }

            return commandProcessor;
        }

        /// <summary>
        /// Helper function
        /// generates and saves a service of desired type
        /// </summary>
        /// <typeparam name="T">service type, interface</typeparam>
        /// <param name="serviceName">service name</param>
        /// <param name="workingContext">working context</param>
        /// <param name="mustBeAvailable">Set to false if the service may not be available, default is true. Throws an exception of type InvalidOperationException if the service is not available and mustBeAvailable is true.</param>
        /// <returns>service</returns>
        public static T LoadService<T>(this IWorkingContext workingContext, string serviceName, bool mustBeAvailable = true) where T : class
        {
            // Check arguments
            ArgumentForSQ.VerifyNotNull(workingContext, "workingContext");

            T service = workingContext.DlcManager.Load(serviceName) as T;

            if (mustBeAvailable && service == null)
            {
                throw new System.InvalidOperationException(serviceName + " is not available");
            }

            return service;
        }

        /// <summary>
        /// Helper function
        /// generates and saves a service of desired type
        /// </summary>
        /// <typeparam name="T">service type, interface</typeparam>
        /// <param name="workingContext">working context</param>
        /// <returns>service</returns>
        public static T LoadService<T>(this IWorkingContext workingContext) where T : class
        {
            // Check arguments
            ArgumentForSQ.VerifyNotNull(workingContext, "workingContext");

            T service;
            workingContext.DlcResolver.TryGet<T>(out service);

            if (service == null)
            {
                throw new System.InvalidOperationException(typeof(T).Name + " is not available");
            }

            return service;
        }

        /// <summary>
        /// Maps an object implemented IServiceProvider to an ICoreObject. A null reference is returned if no ICoreObject can be
        /// found for the specified object.
        /// </summary>
        /// <param name="obj">A object that has to be mapped to an ICoreObject.</param>
        /// <returns>The mapped ICoreObject.</returns>
        public static ICoreObject MapToCoreObject(this IServiceProvider obj)
        {
            // Check arguments
            ArgumentForSQ.VerifyNotNull(obj, "obj");

            return obj.GetService(typeof(ICoreObject)) as ICoreObject;
        }

        /// <summary>
        /// Maps a Base-Object to an IDomainObject, an exception is thrown if not possible.
        /// </summary>
        /// <param name="baseObject">baseobject</param>
        /// <returns>IDomainObject</returns>
        public static IDomainObject MapToDomainObject(this object baseObject)
        {
            // Check arguments
            ArgumentForSQ.VerifyNotNull(baseObject, "baseObject");
            ArgumentForSQ.VerifyType<IServiceProvider>(baseObject, "baseObject");

            return ((IServiceProvider)baseObject).GetService(typeof(IDomainObject)) as IDomainObject;
        }

        /// <summary>
        /// Maps a base object to an IDomainObject, null is returned if not possible.
        /// </summary>
        /// <param name="baseObject">baseobject</param>
        /// <returns>IDomainObject</returns>
        public static IDomainObject TryMapToDomainObject(object baseObject)
        {
            return (baseObject as IServiceProvider)?.GetService(typeof(IDomainObject)) as IDomainObject;
        }

        /// <summary>
        /// Checks the given workingContext if it is Persistence and gets its ProjectWorkingContext,
        /// else returns the given workingContext.
        /// </summary>
        /// <param name="persistenceContext">PersistenceContext or ProjectContext</param>
        /// <returns>ProjectContext</returns>
        public static IWorkingContext CheckAndGetProjectContextFromPersistence(this IWorkingContext persistenceContext)
        {
            ArgumentForSQ.VerifyNotNull(persistenceContext, "persistenceContext");

            if (persistenceContext.WorkingContextEnvironment.Equals(WorkingContextEnvironment.Persistence))
            {
                // PersistenceContext will not work for deconstruction of device item
                return ((IDlc)((ICorePersistence)persistenceContext.DlcManager.Load("Siemens.Automation.ObjectFrame.CorePersistence")).ProjectContext).WorkingContext;
            }
            else
            {
                return persistenceContext;
            }
        }

        /// <summary>
        /// Checks the given workingContext if it is of type PersistenceContext 
        /// or else returns the WorkingContext of the domainObject.
        /// </summary>
        /// <param name="workingContext">PersistenceContext or ProjectContext</param>
        /// <param name="domainObject">ProjectObject of the PersistenceContext</param>
        /// <returns>Project-WorkingContext</returns>
        public static IWorkingContext CheckAndGetProjectWorkingContext(IWorkingContext workingContext, IServiceProvider domainObject)
        {
            ArgumentForSQ.VerifyNotNull(workingContext, "workingContext");
            ArgumentForSQ.VerifyNotNull(domainObject, "domainObject");

            if (workingContext.WorkingContextEnvironment == default(WorkingContextEnvironment))
            {
                // PersistenceContext will not work for deconstruction of device item
                return Utilities.GetWorkingContext(domainObject);
            }
            else
            {
                return workingContext;
            }
        }

        /// <summary>
        /// Checks if a core object is alive (in the scope of TIA Portal). A core object can be dead if it has been deleted, or
        /// if a working context has been closed.
        /// </summary>
        /// <param name="coreObject">A core object.</param>
        /// <returns>True if alive; false otherwise.</returns>
        public static bool IsCoreObjectAlive(ICoreObject coreObject)
        {
            bool isDead = (coreObject == null)
                || (!coreObject.Persistence.IsOpen)
                || coreObject.IsDeleted
                || (!coreObject.Context.IsOpen);

            return !isDead;
        }

        /// <summary>
        /// Gets the UI WorkingContext corresponding to the given BL WorkingContext.
        /// </summary>
        /// <param name="objectLivingInBLWorkingContext">Core-object, Device-item or ..., which contains a valid BL WorkingContext in its service provider.</param>
        /// <param name="viewWorkingContext">UI WorkingContext for inquires.</param>
        /// <param name="viewWorkingContextFromBLObject">The found UI WorkingContext from given Core-object in the ViewWorkingContext.</param>
        /// <returns>False if the WorkingContext of the given BL-Object is not available, True otherwise.</returns>
        public static bool TryGetViewWorkingContextFromBLObject(object objectLivingInBLWorkingContext, IWorkingContext viewWorkingContext,
            out IWorkingContext viewWorkingContextFromBLObject)
        {
            if (objectLivingInBLWorkingContext == null)
            {
                throw new ArgumentNullException("objectLivingInBLWorkingContext");
            }

            if (viewWorkingContext == null)
            {
                throw new ArgumentNullException("viewWorkingContext");
            }

            if (!viewWorkingContext.IsViewContext)
            {
                throw new ArgumentException("Specified WorkingContext instance must be a UI WorkingContext.", "viewWorkingContext");
            }

            ICommandProcessor myCommandProcessor = Utilities.LoadCommandProcessor(viewWorkingContext);
            ICommand myCommand = myCommandProcessor.CreateCommand(Dcc.Common.Base.BasicCommandIds.s_GetViewWorkingContextFromBLObject,
                new ArrayList { objectLivingInBLWorkingContext });
            myCommand = myCommandProcessor.Execute(myCommand);

            viewWorkingContextFromBLObject = myCommand.CommandResult.ReturnValue as IWorkingContext;
            if (viewWorkingContextFromBLObject == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uncompress a zip file to temporary user folder.
        /// </summary>
        /// <param name="zipFilePath">Full path of the zip file to be deflated.</param>
        /// <returns>The path to the uncompressed files.</returns>
        public static string UnzipToTempFolder(string zipFilePath)
        {
            // Cache folder path because we need to clean it up after usage
            FileInfo zipFile = new FileInfo(zipFilePath);
            string zipFileName = zipFile.Name.Substring(0, zipFile.Name.IndexOf('.'));
            string tempPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), zipFileName);

            // Loading resources for model will work only if model is deconstructed
            // problem found with cached file, so lets empty cached folder before deconstructing again
            if (Directory.Exists(tempPath))
            {
                DeleteDirectory(tempPath);
            }

            ZipFile.ExtractToDirectory(zipFilePath, tempPath);

            // Cache folders to delete later
            s_TempFolders.Add(tempPath);

            return tempPath;
        }

        /// <summary>
        /// Function to clear the temporary folder paths for cleanup session
        /// </summary>
        /// <returns>true if cleanup successful, false otherwise</returns>
        public static bool DeleteTempFolders()
        {
            bool success = true;
            string[] folders = new string[s_TempFolders.Count];
            s_TempFolders.CopyTo(folders);
            foreach (string folder in folders)
            {
                bool bSuccess = DeleteDirectory(folder);
                if (!bSuccess)
                {
                    success = false;
                }
                else
                {
                    s_TempFolders.Remove(folder);
                }
            }

            return success;
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Gets the project directory of the ContextProvider i.e. the IWorkingContext.
        /// </summary>
        /// <param name="workingContext">IWorkingContext of Project or Childcontext</param>
        /// <returns>Directory path of the project</returns>
        public static string GetProjectDirectory(IWorkingContext workingContext)
        {
            ArgumentForSQ.VerifyNotNull(workingContext, "workingContext");
            if (!(workingContext.WorkingContextEnvironment == WorkingContextEnvironment.Persistence))
            {
                workingContext = workingContext.ParentWorkingContext;
                if (workingContext == null || workingContext.WorkingContextEnvironment != WorkingContextEnvironment.Persistence)
                {
                    throw new ArgumentException("Expected a Persistence context or child contex thereof.");
                }
            }
            return workingContext.DlcResolver.Get<ITiaProject>().DirectoryPath;
        }

        /// <summary>
        /// Gets the devices in project through iterating the root project object
        /// </summary>
        /// <param name="workingContext">working context used to find the objects</param>
        /// <returns>IEnumerable devices in project</returns>
        public static IEnumerable<ICoreObject> GetDevicesInProject(IWorkingContext workingContext)
        {
            ArgumentForSQ.VerifyNotNull(workingContext, "workingContext");
            ITiaProject project = workingContext.DlcResolver.Get<ITiaProject>();
            using (ICoreObjectCollection linkedObjects = ((ICoreObject)project.RootObject).GetLinkedObjects(ProjectData.Devices))
            {
                return linkedObjects.ToArray();
            }
        }

        /// <summary>
        /// Deletes the specified directory by means of FileSystemUtils.
        /// </summary>
        /// <param name="directoryPath"></param>
        [FunctionForSQ.FunctionShouldNotBeTooLong(LimitMethodLength = 65)]
        public static void DeleteDirectoryContent(string directoryPath)
        {
            FileSystemUtils.SafeDirectoryDelete(directoryPath);
        }

        /// <summary>
        /// Gets Tia-Portal-Directory where Tia.exe is located
        /// </summary>
        /// <returns>Absolute path to directory</returns>
        public static string GetTiaDirectory()
        {
            string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            DirectoryInfo directoryInfo = new DirectoryInfo(directory);
            return directoryInfo.Parent.FullName;
        }

        /// <summary>
        /// Extends all path List with Tia-Portal-Directory
        /// </summary>
        /// <param name="filePaths">List of file paths</param>
        /// <returns>Extended list with Tia-Portal-Directory</returns>
        public static List<string> ExtendPathWithTiaDirectory(this List<string> filePaths)
        {
            ArgumentForSQ.VerifyNotNull(filePaths, "filePaths");
            return filePaths.Select(path => Path.Combine(GetTiaDirectory(), path)).ToList();
        }

        private static bool GetWehterStrContainsThePattern(string searchableString,
            List<string> patternList)
        {
            if (patternList != null)
            {
                foreach (string pattern in patternList)
                {
                    if (searchableString.Contains(pattern) == true)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Copy all files inside the given 'sourcePath' to the 'destinationPath'.
        /// </summary>
        /// <param name="sourcePath">Absolute source path where the files are located.</param>
        /// <param name="destinationPath">AbsoluteImport: destination path where the files should be copied.</param>
        /// <param name="kind">null or default: all files will be copied.
        /// true or false: only the files and directories whose path contains none of the patterns will be copied.</param>
        /// <param name="patternList">Specifies file extension of files to be included or excluded.</param>
        public static void CopyFilesOfDirectoryRecursively(string sourcePath, string destinationPath, bool? kind = default(bool?),
            List<string> patternList = null)
        {
            // Create all necessary directories.
            Parallel.ForEach(Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories), (dirPath) =>
            {
                bool doesContainThePattern = GetWehterStrContainsThePattern(dirPath, patternList);

                // Try to recreate existing directories
                if (kind == null)
                {
                    Directory.CreateDirectory(dirPath.Replace(sourcePath, destinationPath));
                }
                // Exclude
                else if (kind == false)
                {
                    if (!doesContainThePattern)
                    {
                        Directory.CreateDirectory(dirPath.Replace(sourcePath, destinationPath));
                    }
                }
                else
                {
                    if (!doesContainThePattern)
                    {
                        Directory.CreateDirectory(dirPath.Replace(sourcePath, destinationPath));
                    }
                }
            });

            // Copy files
            Parallel.ForEach(Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories), delegate (string newPath)
            {
                bool doesContainThePattern = GetWehterStrContainsThePattern(newPath, patternList);
                // Try to copy existing files
                if (kind == null)
                {
                    File.Copy(newPath, newPath.Replace(sourcePath, destinationPath), true);
                }
                // Exclude
                else if (kind == false)
                {
                    if (!doesContainThePattern)
                    {
                        File.Copy(newPath, newPath.Replace(sourcePath, destinationPath), true);
                    }
                }
                else
                {
                    if (!doesContainThePattern)
                    {
                        File.Copy(newPath, newPath.Replace(sourcePath, destinationPath), true);
                    }
                }
            });
        }

        /// <summary>
        /// Get CFC location navigator for a domain object
        /// </summary>
        /// <param name="workingContext">working context</param>
        /// <param name="domainObject">domain object</param>
        /// <returns>locationNavigator</returns>
        public static ILocationNavigator GetLocationNavigator(IWorkingContext workingContext, IDomainObject domainObject)
        {
            return LoadFunctionChartsFrame(workingContext).GetLocationNavigator(domainObject, null, null);
        }

        /// <summary>
        /// Create unique temp folder
        /// </summary>
        /// <param name="folderName">Folder name to create</param>
        /// <returns>Always return a path combined with combined Guid.</returns>
        public static string CreateUniqueTempFolder(string folderName)
        {
            // Check arguments
            ArgumentForSQ.VerifyStringNotNullAndNotEmpty(folderName, "folderName");

            // get temp path
            string tempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), folderName);
            string uniqueTempPath = tempPath;

            // Create a unique path for using by combining a Guid
            while (Directory.Exists(uniqueTempPath))
                uniqueTempPath = tempPath + Guid.NewGuid();

            Directory.CreateDirectory(uniqueTempPath);
            return uniqueTempPath;
        }

        /// <summary>
        /// Delete All Files recusrively
        /// </summary>
        /// <param name="directoryPath"></param>
        /// <returns>true if deleted successfully</returns>
        public static bool DeleteDirectory(string directoryPath)
        {
            try
            {
                DirectoryInfo dirinfo = new DirectoryInfo(directoryPath);
                if (dirinfo.Exists)
                {
                    dirinfo.Delete(true);
                    return true;
                }
                return false;
            }
            //Release Handles due to File Locking when deleting the temp folder
            catch (System.IO.IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// Purges the sensitive data from memory
        /// </summary>
        /// <param name="dataArray">array of sensitive data</param>
        [FunctionForSQ.FunctionShouldNotBeTooLong(LimitMethodLength = 128)]
        public static void PurgeSensitiveDataFromMemory(Array dataArray)
        {
            if (dataArray != null)
            {
                Array.Clear(dataArray, 0, dataArray.Length);
            }
        }

        /// <summary>
        /// Random Byte blocks (sensitive informations) replacement with random byte array before deletion.
        /// </summary>
        /// <param name="sensitiveFilePath"></param>
        [FunctionForSQ.FunctionShouldNotBeTooLong(LimitMethodLength = 128)]
        public static void PurgeSensitiveFileFromDisk(string sensitiveFilePath)
        {
            //Check the file path if null or empty then just return.
            if (string.IsNullOrEmpty(sensitiveFilePath)) return;
            //Create a random byte array for overwrite
            byte[] randomBytes = new byte[128];
            using (RandomNumberGenerator randomGenerator = RandomNumberGenerator.Create())
            {
                randomGenerator.GetBytes(randomBytes);
            }

            try
            {
                //Getting info about the original file.
                FileInfo sensitivedata = new FileInfo(sensitiveFilePath);
                //Check if the file exists.

                if (!sensitivedata.Exists)
                {
                    return;
                }

                // find the count of 128 block size chunks
                long count = sensitivedata.Length / 128;
                int remainingBytes = (int)(sensitivedata.Length % 128);

                //Overwrite the file with random bytes.
                BinaryWriter bw = new BinaryWriter(File.Open(sensitiveFilePath, FileMode.Open, FileAccess.Write));
                try
                {
                    for (long index = 0; index < count; ++index)
                    {
                        bw.Write(randomBytes);
                    }
                    //Write some last block in case of file length is not multiple of 128.
                    bw.Write(randomBytes, 0, remainingBytes);
                }
                finally
                {
                    if (bw != null)
                        ((IDisposable)bw).Dispose();
                }
                //Destroy file
                File.Delete(sensitiveFilePath);
            }
            /*
             * maybe that is a constraint in this case, since this problem normally does not come up
             * suspecting that there is a problem with the UAC
             * -> the exception will be ignored
             */
            catch (Exception ex) when (ExceptionHandlerForSQ.IsException(ex))
            {
                DummyFunctionForSQ.EmptyExceptionSink(ex);
            }
        }

        /// <summary>
        /// Gets the driveobject service from a core object by mapping it to an idle drive object service
        /// </summary>
        /// <typeparam name="T"> interface: service which is to be attained </typeparam>
        /// <param name="driveObject"> core object to be transformated to an interface service </param>
        /// <param name="workingContext">Working context to get the the DriveAdapterServiceResolver, the default is the context in which the core object lives.</param>
        /// <returns>driveobject service as service T</returns>
        public static T GetDriveObjectService<T>(this ICoreObject driveObject, IWorkingContext workingContext = null)
        {
            if (workingContext == null)
            {
                workingContext = GetWorkingContextOfCoreObject(driveObject);
            }
            IDriveObjectServiceResolver resolver = LoadService<IDriveObjectServiceResolver>(workingContext);
            return resolver.GetDriveObjectAs<T>(driveObject);
        }
        #endregion

        #region NonPublic Members

        /// <summary>
        /// stores the cached temp folders which were unzipped so that it can be cleaned up later.
        /// </summary>
        private static HashSet<string> s_TempFolders = new HashSet<string>();

        #endregion
    }

    /// <summary>
    /// Provides culture-invariant string conversion.
    /// </summary>
    public static class CultureInsensitiveStringFormatter
    {
        #region NonPublic Members

        /// <summary>
        /// The culture info used for string formatting.
        /// </summary>
        private static System.Globalization.CultureInfo
            s_InvariantCulture = System.Globalization.CultureInfo.InvariantCulture;

        #endregion

        /// <summary>
        /// Converts the specified value to string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>A culture-insensitive string representation.</returns>
        public static string ToCIString(ushort value)
        {
            return value.ToString(s_InvariantCulture);
        }
    }
}
