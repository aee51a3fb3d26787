using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.FormattedText.Model;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>
    /// <para>
    /// Editor-related business logic in an FunctionChartsLogic shared assembly.
    /// This class contains helper functions, constants, results and all other fields required to
    /// map objects correctly. 
    /// </para>
    /// </summary>
    /// <returns>
    /// All properties of this class return static values.
    /// </returns>
    public static class EditorHelper
    {
        /// <summary>
        /// <para>
        /// Gets the maximum number of printouts per multipage CFC.
        /// </para>
        /// </summary>
        /// <returns>
        /// Always 6.
        /// </returns>
        public static int MaxNumberOfPages {
            // A property rather than a const, so other assemblies read the current value at run
            // time instead of a copy compiled into them.
            get { return 6; }
        }

        /// <summary>
        /// <para>
        /// Specifies how many pixels the editor moves the newly inserted items out of the way if
        /// another operand or block is already at the place that the editor tries to insert the
        /// new item. The drawing coordinates are affected, but not the logical coordinates of the
        /// item.
        /// </para>
        /// </summary>
        /// <returns>
        /// Always 2.
        /// </returns>
        public static int LocationAutoShiftOffset {
            get { return 2; }
        }

        /// <summary>
        /// <para>
        /// Converts an element of the VirtualFolderSnapIn type or a folder to null for the printing engine.
        /// A chart sequence browsable is mapped to its domain object. All other objects are not changed.
        /// </para>
        /// </summary>
        /// <param name="printObject">
        /// <para>
        /// An object that is printed.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// The object to be printed.
        /// </para>
        /// </returns>
        public static object GetPrintObject(object printObject)
        {
            // Checked first, so a snap-in folder never reaches the domain-object checks below and
            // prints as nothing.
            if (printObject is VirtualFolderSnapIn)
            {
                return null;
            }

            // Objects that are not ICoreObject reach IsTypeOf as null. A folder yields null, so
            // the printing engine gets no object for it.
            if (Tools.IsTypeOf(printObject as ICoreObject, FolderData.TypeId))
            {
                return null;
            }

            // Chart sequence browsables are printed through their domain object, not through the
            // browsable wrapper.
            if (printObject is ChartSequenceBrowsable)
            {
                return Tools.MapToDomainObject(printObject);
            }

            // Everything else, including objects of a type not tested above, is passed through
            // unchanged.
            return printObject;
        }

        /// <summary>
        /// <para>
        /// Gets the browsable object that can be used for printing. This method has been added to
        /// print Cfcs with attached online values. If online snapins are printed, the online
        /// intrinsice is looked for in order to print the Cfc with online values instead of 
        /// code values.
        /// </para>
        /// </summary>
        /// <param name="obj">
        /// <para>
        /// The object the browsable object is requested for.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// The browsable object to be printed.
        /// </para>
        /// </returns>
        public static IBrowsable GetPNVBrowsable(IDomainObject obj)
        {
            // Programs get a PNVProgram wrapper so they can print with online values. Every other
            // domain object gets the IBrowsable service looked up for it.
            if (obj is Program)
            {
                return PNVProgram.Create((Program) obj);
            }
            else
            {
                return Tools.GetService<IBrowsable>(obj);
            }
        }

        /// <summary>
        /// <para>
        /// Gets the browsable for the user help. This method can be called using the right click
        /// method UserHelp in the project tree.
        /// </para>
        /// </summary>
        /// <param name="obj">
        /// <para>
        /// The object the browsable object is requested for.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// The browsable object to show user help for.
        /// </para>
        /// </returns>
        public static IBrowsable GetBrowsableForUserHelp(object obj)
        {
            // If the mapping gives null, the null-conditional skips the link lookup. Null is then
            // handed to GetService instead of throwing here.
            IDomainObject connection = Tools.MapToDomainObject(obj, 26);
            IDomainObject browsObj = connection?.GetLinkedObject(25501);
            return Tools.GetService<IBrowsable>(browsObj);
        }

        /// <summary>
        /// <para>
        /// Calculates a suggestion for the name of a new CFC or SFC chart. The suggestion is different to the
        /// existing charts below the specified target element, even if the user deletes the
        /// suggestion name and asks for another suggestion after that.
        /// </para>
        /// </summary>
        /// <param name="target">
        /// <para>
        /// Usually the folder that you select and that the new chart is going to be as a
        /// member of. The method may also accept ProgramCollection where <paramref name="target"/>
        /// is the ProgramCollection or Resource and a member of the new chart.
        /// </para>
        /// </param>
        /// <param name="targetMeta">
        /// <para>
        /// Acquired from a translator plugin using the ITargetSystem service.
        /// </para>	
        /// </param>
        /// <param name="bodyTypeId">
        /// <para>
        /// The type ID of the body of the new chart.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// The suggested name of the new chart or sequence; may also be an empty string.
        /// </para>
        /// </returns>
        /// <seealso cref="ITargetMeta"/>
        public static string SuggestNewChartName(ICoreObject target, ITargetMeta targetMeta, int bodyTypeId)
        {
            // The name rules always come from the ProgramCfc implementation in the target's
            // working context, for CFC and SFC charts alike. bodyTypeId is only passed on to
            // SuggestName.
            Program.NameAttribute attribute = GetProgramNameAttribute(target);
            return attribute.SuggestName(target, targetMeta, bodyTypeId);
        }

        /// <summary>
        /// <para>
        /// Checks whether the new name of the new chart or sequence is valid and does not violate
        /// any project engineering rules. The check takes only the string on processing the method.
        /// </para>
        /// </summary>
        /// <param name="target">
        /// <para>
        /// Usually the folder that you select and that the new chart is going to be as a
        /// member of. The method may also accept ProgramCollection where <paramref name="target"/>
        /// is the ProgramCollection or Resource and a member of the new chart.
        /// </para>
        /// </param>
        /// <param name="targetSystem">
        /// <para>
        /// Acquired from a translator plugin using the ITargetSystem service.
        /// </para>	
        /// </param>
        /// <param name="name">
        /// <para>
        /// The name of the new chart or sequence.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// If the name is valid, returns OK. Otherwise the return value contains the error code and a text message that tells the user the reason for the violation.
        /// </para>
        /// </returns>
        /// <seealso cref="ValidateNewChartVersion"/>
        public static IEsResult ValidateNewChartName(ICoreObject target, TargetSystem targetSystem, string name)
        {
            // The built-in name rules run first. The target hook runs only when they pass, so the
            // caller gets the first failing result and the hook never sees a name that the
            // built-in rules reject.
            Program.NameAttribute attribute = GetProgramNameAttribute(target);
            IEsResult result = attribute.ValidateName(target, name);
            if (!result.IsOK)
            {
                return result;
            }

            // The name check and the version check differ only in the attribute id passed to the
            // hook.
            return CallAttributeHook(targetSystem, 6, 1, name);
        }

        /// <summary>
        /// <para>
        /// Returns the version preset of new charts or sequences.
        /// </para>
        /// </summary>
        /// <param name="targetMeta">
        /// <para>
        /// Acquired from a translator plugin using the ITargetSystem service.
        /// </para>	
        /// </param>
        /// <returns>
        /// <para>
        /// The version preset.
        /// </para>
        /// </returns>
        /// <seealso cref="ITargetMeta"/>
        public static string SuggestNewChartVersion(ITargetMeta targetMeta)
        {
            // The preset is the target's string resource "VersionNewProgramCfc", turned into a
            // string by ConvertToString.
            return Tools.ConvertToString(targetMeta.GetStringResource("VersionNewProgramCfc"));
        }

        /// <summary>
        /// <para>
        /// Checks whether the version of the new chart or sequence is valid and does not violate
        /// any project engineering rules. To validate the chart name use ValidateNewChartName.
        /// </para>
        /// </summary>
        /// <param name="targetSystem">
        /// <para>
        /// Acquired from a translation plugin using the ITargetSystem service.
        /// </para>	
        /// </param>
        /// <param name="version">
        /// <para>
        /// The version of the new chart or sequence.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// If the version is valid, the return value is OK. Otherwise, the result contains the
        /// error code and an error text for the user.
        /// </para>
        /// </returns>
        /// <seealso cref="ValidateNewChartName"/>
        /// <seealso cref="SuggestNewChartVersion"/>
        public static IEsResult ValidateNewChartVersion(TargetSystem targetSystem, string version)
        {
            // No built-in version rules apply here, so the result depends only on the target's
            // hook. A target system that is not a TargetProxy always accepts the version.
            return CallAttributeHook(targetSystem, 6, 4, version);
        }

        /// <summary>
        /// Loads the domain factory of the target's working context on every call and reads
        /// attribute 1 of the ProgramCfc implementation. The cast is direct, so an attribute of
        /// another type throws InvalidCastException rather than returning null.
        /// </summary>
        private static Program.NameAttribute GetProgramNameAttribute(ICoreObject target)
        {
            IWorkingContext workingContext = Tools.GetWorkingContext(target);
            DomainFactory factory = DomainFactory.Load(workingContext);
            DomainImplementation implementation = factory.GetImplementation(typeof(ProgramCfc));
            return (Program.NameAttribute)implementation.GetAttribute(1);
        }

        private static IEsResult CallAttributeHook(TargetSystem targetSystem, int typeId, int attributeId, object value)
        {
            // Hooks run only through a TargetProxy. Any other target system, including null,
            // yields the shared OK result without a check.
            TargetProxy target = targetSystem as TargetProxy;
            if (target == null)
            {
                return EsResult.OK;
            }

            var context = new AttributeHookContext(typeId, attributeId);
            context.Value = value;

            // Prepared with checkOnly: true for the current hook call context. A failing
            // preparation is returned as it is, and the hook is not executed.
            IEsResult result = context.PrepareHook(target, HookCallContext.Current, checkOnly: true);
            if (!result.IsOK)
            {
                return result;
            }

            // The hook's own result becomes the validation result.
            return context.ExecuteHook();
        }

        /// <summary>
        /// Returns a list of enabled objects based on link conditions.
        /// </summary>
        /// <param name="parent">
        /// <para>
        /// The object that the members belong to. This object must provide the <see cref="IMap"/> interface.
        /// </para>
        /// </param>
        /// <param name="kind">
        /// <para>
        /// Determines whether the returned object is a temporary or simply a derived collection.
        /// Note: A derived collection requires less memory and performs faster than a temporary collection.
        /// </para>
        /// </param>
        /// <param name="filter">
        /// <para>
        /// A condition based on link or other object(s).
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// A derived or temporary collection that contains connectors.
        /// </para>
        /// </returns>
        public static IDomainObjectCollection GetEnabledMembers(IDomainObject parent, DomainCollectionKind kind, Condition filter)
        {
            // This is the overload to use. The two obsolete overloads below forward here with a
            // null filter, and the one-argument form also passes DomainCollectionKind.Temporary.
            return ConnectorHelper.GetEnabledMembers(parent, kind, filter);
        }

        /// <summary>
        /// Returns a list of enabled objects based on link conditions.
        /// </summary>
        /// <param name="parent">
        /// <para>
        /// The object that the members belong to. This object must provide the <see cref="IMap"/> interface.
        /// </para>
        /// </param>
        /// <param name="kind">
        /// <para>
        /// Determines whether the returned object is a temporary or simply a derived collection.
        /// Note: A derived collection requires less memory and performs faster than a temporary collection.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// A derived or temporary collection that contains connectors.
        /// </para>
        /// </returns>
        [Obsolete("Use the overload with 3 parameters, filter=null")]
        public static IDomainObjectCollection GetEnabledMembers(IDomainObject parent, DomainCollectionKind kind)
        {
            return ConnectorHelper.GetEnabledMembers(parent, kind, null);
        }

        /// <summary>
        /// Returns a list of enabled objects based on link conditions.
        /// </summary>
        /// <param name="parent">
        /// <para>
        /// The object that the members belong to. This object must provide the <see cref="IMap"/> interface.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// A derived or temporary collection that contains connectors.
        /// </para>
        /// </returns>
        [Obsolete("Use the overload with 3 parameters, kind=DomainCollectionKind.Temporary and filter=null")]
        public static IDomainObjectCollection GetEnabledMembers(IDomainObject parent)
        {
            return ConnectorHelper.GetEnabledMembers(parent, DomainCollectionKind.Temporary, null);
        }

        /// <summary>
        /// Gets the browsable object for the chart sequence browser.
        /// </summary>
        /// <param name="resource">
        /// <para>
        /// The object the browsable object is requested for.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// The browsable object to show chart sequence views for.
        /// </para>
        /// </returns>
        public static IBrowsable GetChartSequenceBrowsable(IDomainObject resource)
        {
            // Direct cast: a resource that does not implement IBrowsable throws
            // InvalidCastException. Null passes the cast and reaches the constructor as null.
            return new ChartSequenceBrowsable((IBrowsable)resource);
        }

        /// <summary>
        /// Describes a paper size.
        /// </summary>
        public sealed class EditorPage
        {
            /// <summary>
            /// Because the constructor is private, these entries are the only pages that exist, and
            /// every caller shares them. Both properties are get-only and Size is a value type, so
            /// callers cannot change a shared entry.
            /// </summary>
            private static readonly EditorPage[] DefaultSizes = new EditorPage[]
            {
                new EditorPage(PageSize.Landscape, new System.Drawing.Size(212, 100)),
                new EditorPage(PageSize.A0      , new System.Drawing.Size(150, 70)),
                new EditorPage(PageSize.A1      , new System.Drawing.Size(106, 50)),
                new EditorPage(PageSize.A3      , new System.Drawing.Size(154, 64)),
                new EditorPage(PageSize.A4      , new System.Drawing.Size(154, 86)),
                new EditorPage(PageSize.Letter  , new System.Drawing.Size(130, 60)),
                new EditorPage(PageSize.Legal   , new System.Drawing.Size(102, 54)),
            };

            /// <summary>
            /// Gets the default page size object that matches the specified page.
            /// </summary>
            /// <param name="pageSize">
            /// The page.
            /// </param>
            /// <returns>An EditorPage object.</returns>
            public static EditorPage GetSize(PageSize pageSize)
            {
                // Linear scan that returns the first entry whose PageSize matches. A PageSize with
                // no entry here gives null, which callers must handle.
                for (int i = 0; i < DefaultSizes.Length; i++)
                {
                    if (pageSize == DefaultSizes[i].PageSize)
                    {
                        return DefaultSizes[i];
                    }
                }

                return null;
            }

            /// <summary>
            /// Gets the maximum of the margin in the PageSetup Dialog.
            /// </summary>
            /// <param name="pageSize">
            /// The page.
            /// </param>
            /// <returns>The int value of max margin.</returns>
            public static int GetMaxMarginSize(PageSize pageSize)
            {
                EditorPage page = GetSize(pageSize);
                // The maximum is a quarter of the page width, truncated by integer division: A4
                // gives 154/4 = 38, Landscape gives 212/4 = 53, Legal gives 102/4 = 25. A page
                // size with no entry falls back to DefaultMarginSize, which is 24.
                return page == null ? DefaultMarginSize : page.Width/4;
            }

            /// <summary>
            /// Gets the minimum margin an absolute minimum for all pages.
            /// </summary>
            public static int MinMarginSize
            {
                get { return 5; }
            }

            /// <summary>
            /// Gets the default margin in case the page size is unknown.
            /// </summary>
            public static int DefaultMarginSize
            {
                get { return 24; }
            }
            private EditorPage(PageSize pageSize, System.Drawing.Size size)
            {
                PageSize = pageSize;
                Size = size;
            }
            /// <summary>
            /// Gets the width of the page with the specified orientation.
            /// </summary>
            public int Width
            {
                get { return Size.Width; }
            }

            /// <summary>
            /// Gets the height of the page with the specified orientation.
            /// </summary>
            public int Height
            {
                get { return Size.Height; }
            }

            /// <summary>
            /// Gets the page paper.
            /// </summary>
            public PageSize PageSize { get; }

            /// <summary>
            /// Width and Height read from this value. Because Size is a struct, each read returns a
            /// copy.
            /// </summary>
            public System.Drawing.Size Size { get; }

            /// <summary>
            /// Returns a string representation of the object.
            /// </summary>
            /// <returns>
            /// A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
            /// </returns>
            public override string ToString()
            {
                return PageSize.ToString();
            }
        }

        /// <summary>
        /// Gets the formatted tooltip, because the internal tooltip is unformatted and displays
        /// the XML incl. the tags.
        /// </summary>
        /// <param name="innerText">
        /// The inner text of the tooltip.
        /// </param>
        /// <returns>
        /// The result string.
        /// </returns>
        public static string GetFormattedCascadedTooltip(string innerText)
        {
            // Null gives empty text, so a tooltip is always written. Each CRLF pair becomes a
            // single CR; a lone LF or CR is left as it is.
            string toolText = innerText != null ? innerText.Replace("\r\n", "\r") : string.Empty;

            // Open tag: Start of tooltip
            var toolTip = new CascadingToolTip();
            var formattedString = new FormattedString(toolText);
            toolTip.Add(formattedString);

            // The returned string is the tooltip's XML from WriteXml, not the plain text passed
            // in.
            toolText = toolTip.WriteXml();

            return toolText;
        }
    }
}
