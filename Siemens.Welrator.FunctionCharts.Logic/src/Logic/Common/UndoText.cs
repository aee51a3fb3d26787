using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>
    /// Utility functions to handle multi language texts
    /// </summary>
    public static class UndoText
    {
        /// <summary>
        /// Returns a multi language text taken from UndoText.resx
        /// </summary>
        /// <param name="id">Resource id</param>
        public static MultiLanguageString GetString(string id)
        {
            // The text is looked up in the resources belonging to UndoText.
            return new MultiLanguageString(id, typeof(UndoText));
        }

        /// <summary>
        /// Returns a multi language text taken from UndoText.resx
        /// </summary>
        /// <param name="id">Resource id</param>
        /// <param name="parameters">Parameters</param>
        public static MultiLanguageString GetString(string id, params object[] parameters)
        {
            return new MultiLanguageString(id, typeof(UndoText), parameters);
        }

        /// <summary>
        /// Collector used to generated a suited undo text
        /// </summary>
        internal struct Collector
        {
            /// <summary>
            /// Collector is a struct, so a copy keeps its own count. Callers must add to and read
            /// from the same variable.
            /// </summary>
            int m_Count;
            string m_Name; // first name added to the collector

            /// <summary>
            /// Initializes a collector
            /// </summary>
            /// <param name="disabled">True if the text collection shall be disabled, false otherwise</param>
            public Collector(bool disabled)
            {
                // int.MinValue keeps the count negative through any realistic number of additions,
                // so GetText keeps returning null.
                m_Count = disabled ? int.MinValue : 0; // negative value indicates disabled text collector
                m_Name = null;
            }

            /// <summary>
            /// Adds an item to the collection
            /// </summary>
            /// <param name="obj">Item to add</param>
            public void Add(object obj)
            {
                ++m_Count;
                // A name is kept only while exactly one item has been added. The second Add clears
                // it, and a disabled collector never stores one.
                m_Name = (m_Count == 1) ? BrowsableHelper.GetName(obj) : null;
            }

            /// <summary>
            /// Adds a sequence of items to the collection
            /// </summary>
            /// <param name="objs">Items to add</param>
            public void Add(IEnumerable objs)
            {
                // A null sequence is ignored, and each item counts as a separate Add.
                if (objs != null)
                {
                    foreach (object o in objs)
                    {
                        Add(o);
                    }
                }
            }

            /// <summary>
            /// Adds an IList of items to the collection.
            /// The only exception for the call is when there are no elements added yet
            /// and the list contains just one element. Then the add function for the
            /// single obj will be called
            /// </summary>
            /// <param name="objs">Items to add</param>
            public void Add(IList objs)
            {
                if (objs != null)
                {
                    int listCount = objs.Count;
                    // A one-element list added first goes through the single Add, so its name is
                    // kept. A larger list, or any list added later, only raises the count and
                    // clears the name. An empty list changes nothing.
                    if (m_Count == 0 && listCount == 1)
                    {
                        Add(objs[0]);
                    }
                    else if (listCount > 0)
                    {
                        m_Count += listCount;
                        m_Name = null;
                    }
                }
            }

            /// <summary>
            /// Retrieves a text suited for the item in the collector.
            /// </summary>
            /// <param name="singleTextId">Text id of the single text (format "Action Name")</param>
            /// <param name="multiTextId">Text id of the multi text (format "Action Name" {0} objects )</param>
            /// <returns></returns>
            public MultiLanguageString GetText(string singleTextId, string multiTextId)
            {
                if (m_Count < 0)
                {
                    return null; // collection was disabled
                }

                // The single text needs a count of 1 and a non-null name. Otherwise the multi text
                // is used, which gives a count of 0 for an empty collector and 1 when no name was
                // found.
                if (m_Count == 1 && m_Name != null)
                {
                    return UndoText.GetString(singleTextId, m_Name);
                }
                else
                {
                    return UndoText.GetString(multiTextId, m_Count);
                }
            }
        }
    }
}
