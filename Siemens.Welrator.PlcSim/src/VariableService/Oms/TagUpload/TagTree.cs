using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Oms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload
{
    /// <summary>
    /// A collection of data type information defining all available tag configurations.
    /// </summary>
    public class TagTree
    {
        /// <summary>
        /// The list of areas containing tag configurations.
        /// </summary>
        public List<OmsTagArea> OmsTagAreas { get; private set; } = new List<OmsTagArea>();

        /// <summary>
        /// Event invoked any time the OmsTagAreas change.
        /// </summary>
        public event Action TagsChanged = () => { };

        private readonly OmsSession Oms;
        private readonly CurrentProject Project;
        private readonly TagUploader Uploader;

        /// <summary>
        /// The list of tag configurations, wrapping each OmsTagArea.
        /// </summary>
        private List<TagInstance> TagAreas;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="oms"></param>
        /// <param name="uploader"></param>
        public TagTree(CurrentProject project, OmsSession oms, TagUploader uploader)
        {
            UnitySingletonExtension.RegisterSingleton(this);
            Project = project;
            Oms = oms;
            Uploader = uploader;

            Project.Closed += Reset;
            Oms.Connected += UploadTags;

            // Reset runs before any upload, so Root and TagAreas are never null, even while the
            // session is not yet connected.
            Reset();
            if (Oms.IsConnected())
            {
                // The Connected event only covers later connections, so an already open session is
                // uploaded here.
                UploadTags();
            }
        }

        /// <summary>
        /// The root instance, a placeholder to organize all Configured Tag types.
        /// </summary>
        public TagInstance Root { get; private set; }

        private void UploadTags()
        {
            try
            {
                var areas = Uploader.Upload(Oms.Current);
                Set(areas);
            }
            catch (OmsException)
            {
                // A failed upload leaves an empty tree rather than the previous areas. Only
                // OmsException is caught.
                Reset();
            }
        }

        private void Reset()
        {
            Set(new List<OmsTagArea>());
        }

        private void Set(List<OmsTagArea> tagAreas)
        {
            OmsTagAreas = tagAreas;
            TagAreas = OmsTagAreas.Select(root => new TagInstance(root.AsTypeMember, null, null, -1)).ToList();
            // Root is built after OmsTagAreas is assigned because its children are read from that
            // list.
            Root = new TagInstance(new TagRootMember(this), null, null, -1);
            // This is raised last so handlers see areas and Root from the same upload.
            TagsChanged();
        }

        /// <summary>
        /// Iterates over all areas and return a list of all master nodes of the tag tree.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<TagInstance> GetAllTags()
        {
            return TagAreas?.SelectMany(rootNode => rootNode.GetLeaves()) ?? new List<TagInstance>();
        }
    }
}
