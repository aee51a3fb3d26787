/*
 * Exercises the micro-object store on a real platform host. Each test instance starts a host in
 * its own temporary folder, registers a core sheet type, and loads the micro context with the
 * process-wide meta directory pointed at the test model, restoring it afterwards. Notes are
 * created in a sheet's Notes relation, and the tests check order, reverse links, copying,
 * deletion, per-sheet unique names, change notifications, cross-sheet links and type checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.CoreModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Xunit;

namespace FunctionCharts.Tests.Kernel
{
    /// <summary>
    /// The micro-object store (034) loaded as its DLC through PlatformHost, with the meta model of
    /// Kernel/Data/Meta/MicroModel/Sheets.xml (notes inside sheets).
    /// </summary>
    public class MicroStoreTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own host and project
        /// folder.
        /// </summary>
        private readonly PlatformHost.Host m_Host;
        private readonly IMicroContext m_Micro;
        private readonly IObjectTypeInfo m_SheetType;
        private readonly IMicroTypeInfo m_Note;
        /// <summary>
        /// Relation and attribute ids are looked up by name once in the loaded model and shared by
        /// all tests.
        /// </summary>
        private readonly MicroRelationId m_Notes, m_Refers, m_ReferredBy;
        private readonly MicroAttributeId m_Name, m_Text;

        public MicroStoreTests()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            m_Host = PlatformHost.Host.Start(folder, Path.Combine(Path.GetTempPath(), "FunctionCharts.Tests", Guid.NewGuid().ToString()));
            var meta = m_Host.Project.CoreMeta;
            // The sheet is a core object type registered under a fixed id and based on the host
            // data type, so its instances can be created under the root object.
            m_SheetType = meta.RegisterObjectType(new TypeId(0x7001), "Test.Core.Sheet", (ObjectTypeInfo)meta.GetObjectType(HostData.TypeId));
            // The meta folder is the process's: the other tests' hosts read the FunctionCharts model from the default one.
            string metaDirectory = PlatformEnvironment.MetaDirectory;
            // Swapped only around the load; the finally restores the previous folder even when
            // loading throws.
            PlatformEnvironment.MetaDirectory = Path.Combine(folder, "Kernel", "Data", "Meta");
            try { m_Micro = (IMicroContext)m_Host.WorkingContext.DlcManager.Load("Siemens.Automation.MicroFrame.MicroContext"); }
            finally { PlatformEnvironment.MetaDirectory = metaDirectory; }
            m_Note = m_Micro.Meta.GetObjectType("Test.Sheets.Note");
            var sheet = m_Micro.Meta.GetObjectType("Test.Sheets.Sheet");
            m_Notes = sheet.GetRelation("Notes").Id;
            m_Refers = m_Note.GetRelation("Refers").Id;
            m_ReferredBy = m_Note.GetRelation("ReferredBy").Id;
            m_Name = m_Note.GetAttribute("Name").Id;
            m_Text = m_Note.GetAttribute("Text").Id;
        }

        /// <summary>
        /// A sheet is created as a core instance under the root and then taken up by the micro
        /// context.
        /// </summary>
        private IMicroObject NewSheet() => m_Micro.GetMicroObject(m_Host.Project.ProjectContext.CreateInstance(m_SheetType, m_Host.RootObject));

        private IMicroObject NewNote(IMicroObject sheet, string name)
            => m_Micro.CreateInstance(sheet, m_Notes, m_Note.Id, -1, note => note.SetAttribute(m_Name, name));

        [Fact]
        public void NotesAreCreatedLinkedCopiedAndDeletedInsideTheirSheet()
        {
            IMicroObject sheet = NewSheet();
            IMicroObject a = NewNote(sheet, "A");
            IMicroObject b = NewNote(sheet, "B");
            a.SetAttribute(m_Text, "first");
            a.AddLink(m_Refers, b);

            // Notes keep creation order and live in their sheet's host; linking through Refers
            // fills ReferredBy on the target.
            Assert.Equal(new[] { "A", "B" }, sheet.GetLinkedObjects(m_Notes).Select(n => (string)n.GetAttribute(m_Name)));
            Assert.Equal(sheet.Host, a.Host);
            Assert.Equal(a.Id, b.GetLinkedObject(m_ReferredBy, 0).Id);
            Assert.Equal("first", m_Micro.LookupInstance(a.Id).GetAttribute(m_Text));

            IMicroObject other = NewSheet();
            // Copying both notes into another sheet keeps attributes and points the copied Refers
            // link at the copy of B, not at B.
            IMicroObject[] copies = m_Micro.CopyObjects(new[] { a, b }, other, m_Notes);
            Assert.Equal("first", copies[0].GetAttribute(m_Text));
            Assert.Equal(copies[1].Id, copies[0].GetLinkedObject(m_Refers, 0).Id);

            // Deleting B removes it from lookup, drops A's link to it and leaves one note in the
            // sheet.
            m_Micro.DeleteObjects(new[] { b });
            Assert.True(b.IsDeleted);
            Assert.Null(m_Micro.LookupInstance(b.Id));
            Assert.Null(a.GetLinkedObject(m_Refers, 0));
            Assert.Single(sheet.GetLinkedObjects(m_Notes));
        }
    
        [Fact]
        public void NamesAreUniquePerSheetAndChangesAreNotified()
        {
            IMicroObject sheet = NewSheet(), other = NewSheet();
            IMicroObject a = NewNote(sheet, "A");
            IMicroObject b = NewNote(sheet, "B");
            Assert.False(m_Micro.NameService.IsUniqueValue(b, m_Name, "A"));
            // A taken name yields the next free variant: "A" is held by a, so b becomes "A_1",
            // which frees "B".
            Assert.Equal("A_1", m_Micro.NameService.SetUniqueValue(b, m_Name, "A"));
            Assert.Equal("A_1", b.GetAttribute(m_Name));
            Assert.True(m_Micro.NameService.IsUniqueValue(b, m_Name, "B"));
            // Uniqueness is per sheet: another sheet may still use "A".
            Assert.Equal("A", NewNote(other, "A").GetAttribute(m_Name));

            var changed = new List<string>();
            // Assigned first because the callback captures the variable and reads the subscription
            // id from it.
            MicroNotificationId subscription = default(MicroNotificationId);
            subscription = m_Micro.SubscribeNotification(MicroNotificationType.Write, MicroChangeTypes.ObjectChanged | MicroChangeTypes.ObjectCreated, sheet.Host,
                (type, changes) => changed.AddRange(changes.GetChangedObjects(subscription).Select(o => o.LocalId + (changes.GetObjectChanges(o).IsCreated ? " created" : " changed"))));
            a.SetAttribute(m_Text, "new text");
            IMicroObject c = NewNote(sheet, "C");
            // The assertions follow the writes directly, so they rely on notification during the
            // writes.
            Assert.Contains(a.LocalId + " changed", changed);
            Assert.Contains(c.LocalId + " created", changed);
        }

        [Fact]
        public void LinksReachIntoOtherSheets()
        {
            IMicroObject a = NewNote(NewSheet(), "A");
            IMicroObject far = NewNote(NewSheet(), "Far"), farther = NewNote(NewSheet(), "Farther");
            a.AddLink(m_Refers, far);
            a.AddLink(m_Refers, farther);
            Assert.Equal(far.Id, a.GetLinkedObject(m_Refers, 0).Id);
            Assert.Equal(a.Id, far.GetLinkedObject(m_ReferredBy, 0).Id);
            far.Delete();
            // Removing the first target moves the second to index 0; removing that one leaves no
            // link.
            Assert.Equal(farther.Id, a.GetLinkedObject(m_Refers, 0).Id);
            farther.Delete();
            Assert.Null(a.GetLinkedObject(m_Refers, 0));
        }
    
        [Fact]
        public void TheModelsRulesAreKept()
        {
            IMicroObject sheet = NewSheet();
            IMicroObject a = NewNote(sheet, "A");
            // A number for a string attribute, creating through Refers, and creating a sheet
            // inside Notes are all rejected, and none of them adds a note.
            Assert.Throws<ArgumentException>(() => a.SetAttribute(m_Text, 42));
            Assert.Throws<ArgumentException>(() => m_Micro.CreateInstance(a, m_Refers, m_Note.Id));
            Assert.Throws<ArgumentException>(() => m_Micro.CreateInstance(sheet, m_Notes, m_Micro.Meta.GetObjectType("Test.Sheets.Sheet").Id));
            Assert.Single(sheet.GetLinkedObjects(m_Notes));
        }
    }
}
