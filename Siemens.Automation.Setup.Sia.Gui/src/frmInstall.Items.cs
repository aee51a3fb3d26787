/*
 * Item is a thin wrapper around a ProgressItem control: its size, location, status and text come
 * from that control and are written back to it, and only the sub-item flag is stored in the Item
 * itself. ItemList keeps Items in an inner List and lays them out as they are added. Add stacks
 * each new control beneath the item before it in the list, so items must be added in display
 * order, with IsSubItem already set.
 */
using System;
using System.Collections.Generic;

using Siemens.Automation.Setup.Sia.Gui.Controls;

namespace Siemens.Automation.Setup.Sia.Gui
{
    #region Internal Class

    [Serializable]
    public class Item
    {
        /// <summary>
        /// Used only by ItemList.Add, which indents sub-items to x = 24 instead of 16, so it has to
        /// be set before the item is added.
        /// </summary>
        private bool m_bIsSubItem;

        protected internal ProgressItem m_oItemCtrl;

        public Item(ProgressItem oItemCtrl)
        {
            this.m_oItemCtrl = oItemCtrl;
        }

        public System.Drawing.Size Size
        {
            get { return m_oItemCtrl.Size; }
        }

        public System.Drawing.Point Location
        {
            get { return m_oItemCtrl.Location; }
            set { this.m_oItemCtrl.Location = value; }
        }

        public ProgressState.ProgState Status
        {
            get { return m_oItemCtrl.Status; }
            set { this.m_oItemCtrl.Status = value; }
        }

        public string Text
        {
            get { return m_oItemCtrl.Txt; }
            set { this.m_oItemCtrl.Txt = value; }
        }

        public bool IsSubItem
        {
            get { return m_bIsSubItem; }
            set { this.m_bIsSubItem = value; }
        }

        public Item GetPreviousItem()
        {
            return null;
        }

        public Item GetNextItem()
        {
            return null;
        }
    }

    #endregion

    #region Internal Class

    public class ItemList : IList<Item>
    {
        private List<Item> m_lstItems = new List<Item>();
        
        #region IList<Items> Members

        public void Add(Item item)
        {
            m_lstItems.Add(item);

            // IndexOf returns the first match, so adding an item that is already in the list
            // positions it relative to the item before its first occurrence.
            int idx = m_lstItems.IndexOf(item);

            int offset = (item.IsSubItem == true) ? 24 : 16;

            // The first item starts at y = 14, and every later one is placed relative to its
            // predecessor.
            if (idx == 0)
            {
                item.Location = new System.Drawing.Point(offset, 14);
            }
            else
            {
                Item pItem = m_lstItems[idx - 1];

                int size = pItem.Size.Height;
                // The gap between items is half the previous item's height; a previous item at Y =
                // 14 with height 20 puts this one at 14 + 30 = 44.
                int loca = pItem.Location.Y + (int)System.Math.Round((size * 1.5));

                item.Location = new System.Drawing.Point(offset, loca);
            }
        }

        public void Clear()
        {
            m_lstItems.Clear();
        }

        public bool Contains(Item item)
        {
            return m_lstItems.Contains(item);
        }

        public void CopyTo(Item[] array, int arrayIndex)
        {
            m_lstItems.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return m_lstItems.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(Item item)
        {
            return m_lstItems.Remove(item);
        }
        #endregion

        #region IEnumerable<Item> Members

        public IEnumerator<Item> GetEnumerator()
        {
            return m_lstItems.GetEnumerator();
        }

        #endregion

        #region IList<Items> Members

        public int IndexOf(Item item)
        {
            return m_lstItems.IndexOf(item);
        }

        /// <summary>
        /// Unlike Add, Insert, Remove and the indexer setter move no controls, so later items keep
        /// their old locations.
        /// </summary>
        public void Insert(int index, Item item)
        {
            m_lstItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            m_lstItems.RemoveAt(index);
        }

        public Item this[int index]
        {
            get { return m_lstItems[index]; }
            set { m_lstItems[index] = value; }
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_lstItems.GetEnumerator();
        }

        #endregion
    }

    #endregion
}
