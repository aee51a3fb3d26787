/*
 * Maps SPL block property names to the property dialog node id (the tab) and the control id that
 * locate the property's UI control. The constructor builds a fixed table once.
 * SetPropertyNodeIdAndControlId then looks up a property name and returns both ids through out
 * parameters, or empty strings when the name is not in the table.
 */
#region Using Directives
using System;
using System.Collections.Generic;
#endregion

namespace Siemens.Welrator.Testsuite.Common.SplInjection.UI
{
    /// <summary>
    /// Contains propertyName, tabName, nodeId and controlId for properties of SPL domain.
    /// </summary>
    internal class SplPropertyDialogInfo
    {
        #region Fields (private members)

        /// <summary>
        /// Contains key (property name) and value (Tuple(nodeId, controlId)) for properties of SPL domain.
        /// </summary>
        private Dictionary<string, Tuple<string, string>> m_PropertyNodeIDandControlIdCollection;

        #endregion

        #region Constructors (internal members)

        /// <summary>
        /// The table is filled eagerly here so that every lookup finds a dictionary that is already
        /// built.
        /// </summary>
        internal SplPropertyDialogInfo()
        {
            FillPropertyNodeIDandControlIdCollection();
        }
      #endregion

        #region Methods (private members)

        /// <summary>
        /// Fills the property dictionary. At the moment it is only partially filled
        /// with these properties that are necessary for UI testing.
        /// </summary>
        private void FillPropertyNodeIDandControlIdCollection()
        {
            // The collection initializer calls Add, so a duplicate key would throw during
            // construction. Keys use the default case-sensitive comparer. Item1 is the node id,
            // one of id_Information, id_General or id_Attributes, and Item2 is the control id; for
            // example, "IECCheck" gives id_Attributes and checkBoxIecCheck.
            // "SetENOAutomatically_Graph" is a separate key that points to a different checkbox
            // from "SetENOAutomatically".
            m_PropertyNodeIDandControlIdCollection = new Dictionary<string, Tuple<string, string>>()
            {
                {  "Author",                            new Tuple<string, string>("id_Information", "textBoxAuthor")},
                {  "AutomaticNumbering",                new Tuple<string, string>("id_General", "labelAutomaticRenumbering")},
                {  "Comment",                           new Tuple<string, string>("id_Information", "textBoxComment")},
                {  "DBAccessibleFromOPCUA",             new Tuple<string, string>("id_Attributes", "checkBoxDBAccessibleFromOPCUA")},
                {  "DataBlockWriteProtected",           new Tuple<string, string>("id_Attributes", "checkBoxDBwriteprotected")},
                {  "EnableTagReadback",                 new Tuple<string, string>("id_Attributes", "checkBoxVariableReadback")},
                {  "Family",                            new Tuple<string, string>("id_Information", "textBoxFamily")},
                {  "HandleErrorsWithinBlock",           new Tuple<string, string>("id_Attributes", "checkBoxBlockLocalErrorHandling")},
                {  "IECCheck",                          new Tuple<string, string>("id_Attributes", "checkBoxIecCheck")},
                {  "ManualNumbering",                   new Tuple<string, string>("id_General", "labelManualRenumbering")},
                {  "MultipleInstanceCapability",        new Tuple<string, string>("id_Attributes", "checkBoxMultiinstance")},
                {  "OnlyStoreInLoadMemory",             new Tuple<string, string>("id_Attributes", "checkBoxUnlinked")},
                {  "OptimizedBlockAccess",              new Tuple<string, string>("id_Attributes", "checkBoxOnlySymbolicAccess")},
                {  "SetENOAutomatically",               new Tuple<string, string>("id_Attributes", "checkBoxSetFlagAutomatically")},
                {  "Title",                             new Tuple<string, string>("id_Information", "textBoxTitle")},
                {  "UserDefinedID",                     new Tuple<string, string>("id_Information", "textBoxUserID")},
                {  "Version",                           new Tuple<string, string>("id_Information", "textBoxVersion")},
                {  "SetENOAutomatically_Graph",         new Tuple<string, string>("id_Attributes", "checkBoxSetEnoOkFlagAutomatically")}
            };
        }

        #endregion

        #region Methods (internal members)

        /// <summary>
        /// Lookup is case-sensitive, so "author" finds nothing and both outputs stay empty. A null
        /// propertyName makes ContainsKey throw ArgumentNullException.
        /// </summary>
        internal void SetPropertyNodeIdAndControlId(string propertyName, out string nodeId, out string controlId)
        {
            // Both outputs are set before the key check so they are assigned on the early return
            // as well. Callers can test for string.Empty to detect an unknown property.
            nodeId = string.Empty;
            controlId = string.Empty;
            if (!m_PropertyNodeIDandControlIdCollection.ContainsKey(propertyName))
            {
                return;
            }
            // The entry is read only after ContainsKey has confirmed the key, so the indexer
            // cannot throw KeyNotFoundException here.
            Tuple<string, string> kvPair = m_PropertyNodeIDandControlIdCollection[propertyName];
            nodeId = kvPair.Item1;
            controlId = kvPair.Item2;
          }

    #endregion
    }
}
