/*
 * Runs object creation for an adapter type through the platform command processor. A static
 * AdapterInformation, set by SetAdapterInformation, must be present before any creator class can
 * be instantiated. ImportObject then loads the creator named by the adapter's CreatorClassIndex by
 * reflection. It packs that creator's CreateObject as a CreateAction delegate, together with every
 * creation argument, into an "AutomationInterface.CreateObject" command. The created smart pointer
 * is read back from the command's result.
 */
namespace Siemens.Automation.AutomationInterface
{
    using Siemens.AutomationInterface.Logic.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public abstract class ObjectCreator
    {
        /// <summary>
        /// Matches CreateObject's signature, so a creator's method can be passed as a command
        /// argument under the key "Creator".
        /// </summary>
        public delegate bool CreateAction(AutomationObjectBase parent, IAutomationEnvironment environment, AdapterType childType, IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, int folderIndex, out AutomationObjectSmartPointer createdObject);

        /// <summary>
        /// Shared by all creators; while it is null, CreateInstance throws
        /// InvalidOperationException.
        /// </summary>
        private static AdapterInformation m_AdapterInfo;

        protected abstract bool CreateObject(AutomationObjectBase parent, IAutomationEnvironment environment, AdapterType adapter, IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, int folderIndex, out AutomationObjectSmartPointer createdObject);

        public static bool Unattended { get; internal set; }


        public static bool ImportObject(AutomationObjectBase parent, IAutomationEnvironment environment, AdapterType childType, IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, int folderIndex, out AutomationObjectSmartPointer createdObject)
        {
            // Every failure path returns false with this default pointer: no base object, no
            // working context, no creator class, or a command result other than Success.
            createdObject = new AutomationObjectSmartPointer();
            if (parent.BaseObject == null) return false;

            Siemens.Automation.Basics.IWorkingContext workingContext = Siemens.Welrator.FunctionCharts.Logic.Common.Tools.GetWorkingContext(parent.BaseObject as System.IServiceProvider, false);
            if (workingContext == null) return false;

            ObjectCreator objectCreator = InstantiateClass(childType.CreatorClassIndex);
            if (objectCreator == null) return false;

            Siemens.Automation.CommonServices.ICommandProcessor commandProc = workingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as Siemens.Automation.CommonServices.ICommandProcessor;
            Siemens.Automation.CommonServices.ICommand command = commandProc.CreateCommand("AutomationInterface.CreateObject");
            command.CommandObjects = new List<object>() { parent.BaseObject };

            Siemens.Automation.Basics.NameObjectCollection arguments = new Siemens.Automation.Basics.NameObjectCollection();
            // Binding the protected CreateObject into a delegate lets code holding the command
            // arguments invoke it without access to the creator class.
            arguments.Add("Creator", new CreateAction(objectCreator.CreateObject));
            arguments.Add("Parent", parent);
            arguments.Add("Environment", environment);
            arguments.Add("Adapter", childType);
            arguments.Add("Master", master);
            arguments.Add("TargetPredecessor", targetPredecessor);
            arguments.Add("SpecializedTypeName", specializedTypeName);
            arguments.Add("ProjectManager", projectManager);
            arguments.Add("Project", project);
            arguments.Add("FolderIndex", folderIndex);
            command.Arguments = arguments;
            command = commandProc.Execute(command);

            if (command.CommandResult.ReturnCode != Siemens.Automation.CommonServices.CommandReturnCodes.Success) return false;
            createdObject = (AutomationObjectSmartPointer)command.CommandResult.ReturnValue;
            return true;

        }

        /// <summary>
        /// Returns null for a negative index instead of letting CreateInstance throw, and the as
        /// cast also yields null for a class that is not an ObjectCreator.
        /// </summary>
        protected static ObjectCreator InstantiateClass(int creatorIndex)
        {
            if (creatorIndex < 0)
            {
                return null;
            }
            return CreateInstance(creatorIndex) as ObjectCreator;
        }

        protected static object CreateInstance(int creatorIndex)
        {
            if (creatorIndex < 0)
            {
                throw new ArgumentOutOfRangeException("creatorIndex", "Parameter must not be negative");
            }

            if (m_AdapterInfo == null)
            {
                throw new InvalidOperationException("No adapter information available");
            }

            AdapterInformation.ClassInfo classInfo = m_AdapterInfo.GetCreatorInfo(creatorIndex);

            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            Assembly assembly;
            // A named assembly file is loaded from the executing assembly's directory, so running
            // from dir/Main.dll with Assembly set to "Ext.dll" loads dir/Ext.dll. Otherwise the
            // class comes from the executing assembly itself.
            if (classInfo.Assembly != null)
            {
                string location = executingAssembly.Location;
                int length = location.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                if (length > 0)
                {
                    location = location.Substring(0, length + 1);
                }
                location += classInfo.Assembly;

                assembly = Assembly.LoadFile(location);
            }
            else
            {
                assembly = executingAssembly;
            }

            // Assembly.CreateInstance returns null when no type with that name exists in the
            // loaded assembly.
            return assembly.CreateInstance(classInfo.ClassName);
        }

        public static void SetAdapterInformation(AdapterInformation adapterInfo)
        {
            m_AdapterInfo = adapterInfo;
        }
    }
}
