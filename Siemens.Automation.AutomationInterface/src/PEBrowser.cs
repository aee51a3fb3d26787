/*
 * Implements the object-browser callbacks for references to a file chosen in a standard open-file
 * dialog. Browse shows the dialog, packs the chosen path into bytes with ObjectReferenceWrapper,
 * and stores them in the reference under the PE_ADDR address type. ObjectTypeNameGet later unpacks
 * such bytes to derive a type name. The icon and text getters build a new ResourceManager or
 * MultiLanguageString over the assembly's Resource type on each call. The class has no fields, so
 * its methods can be called in any order.
 */
using System;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;

using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser;

namespace Siemens.Automation.AutomationInterface
{
    public class PEBrowser : IObjectBrowser
    {
        public PEBrowser()
        {
        }

        /// <summary>
        /// Lets the user select a file and stores it as the reference.
        /// </summary>
        /// <param name="addr">Current address of a reference.</param>
        /// <param name="title">Title of the browser window; not used.</param>
        /// <param name="displayName">File name of the reference after a browse operation.</param>
        /// <param name="logicalPath">Placeholder for the logical path after a browse operation.</param>
        /// <param name="projectPath">Placeholder for the project path after a browse operation.</param>
        /// <returns>User action during browser dialog.</returns>
        public BrowserResult Browse(ref AutomationObjectReference addr, string title,
            out string displayName, out string logicalPath, out string projectPath)
        {
            BrowserResult result;
            OpenFileDialog dlg = new OpenFileDialog();
            // Preselects a file only when the reference already has a PE_ADDR address with at
            // least one byte; a null or empty address leaves the dialog's file name unset.
            if (addr.AddressType == AIBaseConstants.PEAddressName && addr.Address != null && addr.Address.Length != 0)
            {
                // Each stored byte becomes one char with the same numeric value; the bytes are not
                // unpacked through ObjectReferenceWrapper here.
                char[] chars = new char[addr.Address.Length];
                for (int i = 0; i < addr.Address.Length; ++i)
                {
                    chars[i] = Convert.ToChar(addr.Address[i]);
                }

                dlg.FileName = new string(chars);
            }
            // Only an OK result changes the reference; Cancel or closing the dialog takes the
            // reset branch.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Builds a Path-type reference, packed as tag 1, the path, a zero, TempDir and a
                // closing zero; TempDir must be non-null because MakeReference counts its bytes.
                ObjectReferenceWrapper wrapper = new ObjectReferenceWrapper();
                ObjectReferenceWrapper.Reference reference = new ObjectReferenceWrapper.Reference();
                reference.Path = dlg.FileName;
                reference.ReferenceType = ObjectReferenceWrapper.ReferenceType.Path;
                reference.TempDir = "";
                addr.AddressType = AIBaseConstants.PEAddressName;
                addr.Address = wrapper.MakeReference(reference);

                int pos = dlg.FileName.LastIndexOf('\\');
                displayName = dlg.FileName.Substring(pos + 1);
                logicalPath = "ProjectPath";
                projectPath = "LogicalPath";
                result = BrowserResult.Ok;
            }
            else
            {
                // On cancel the address type is cleared, addr.Address keeps whatever bytes it
                // held, and every out string is set to empty.
                addr.AddressType = "";
                displayName = "";
                logicalPath = "";
                projectPath = "";

                result = BrowserResult.Cancelled;
            }

            return result;
        }

        private string SelectObject(string fileName)
        {
            return fileName;
        }

        public void BrowserIcon1Get(out Icon icon)
        {
            // A new ResourceManager is created on each call; GetObject returns null for a missing
            // resource name, so the icon is then null.
            ResourceManager rsrcMngr = new ResourceManager(typeof(Automation.AutomationInterface.Resource));
            icon = (Icon)rsrcMngr.GetObject("BrowserIcon1");
        }

        public void BrowserIcon2Get(out Icon icon)
        {
            ResourceManager rsrcMngr = new ResourceManager(typeof(Automation.AutomationInterface.Resource));
            icon = (Icon)rsrcMngr.GetObject("BrowserIcon2");
        }

        /// <summary>
        /// The address is ignored; every object gets the same type icon.
        /// </summary>
        public void ObjectTypeIconGet(AutomationObjectReference addr, out Icon icon)
        {
            ResourceManager rsrcMngr = new ResourceManager(typeof(Automation.AutomationInterface.Resource));
            icon = (Icon)rsrcMngr.GetObject("BrowserTypeIcon");
        }

        public void ObjectTypeNameGet(AutomationObjectReference addr, out string typeName)
        {
            ObjectReferenceWrapper wrapper = new ObjectReferenceWrapper();
            // Unpacks the address by its tag byte; only DisplayPathAndObjectId references yield a
            // name, taken from their display path, so the Path-type references made by Browse get
            // undefined.
            ObjectReferenceWrapper.Reference reference = wrapper.GetReference(addr.Address);
            switch (reference.ReferenceType)
            {
                case ObjectReferenceWrapper.ReferenceType.DisplayPathAndObjectId:
                    typeName = reference.DisplayPath;
                    break;

                default:
                    typeName = "undefined";
                    break;
            }
        }

        public void TextGet(out string text)
        {
            // The text comes from the resource id Browser, looked up through the Resource type
            // when ToString is called; the two tooltip getters below differ only in the id.
            MultiLanguageString browser = new MultiLanguageString("Browser", typeof(Automation.AutomationInterface.Resource));
            text = browser.ToString();
        }

        public void Tooltip1Get(out string toolTip)
        {
            MultiLanguageString tooltip = new MultiLanguageString("Tooltip1Text", typeof(Automation.AutomationInterface.Resource));
            toolTip = tooltip.ToString();
        }

        public void Tooltip2Get(out string toolTip)
        {
            MultiLanguageString tooltip = new MultiLanguageString("Tooltip2Text", typeof(Automation.AutomationInterface.Resource));
            toolTip = tooltip.ToString();
        }
    }
}
