/*
 * Merges several change sources on a sim-table row into one Changed event. These are IAddress and
 * IFormattableRow attribute-set changes on the row, additions of the slider range link, and
 * ISliderRange changes on the range child once it exists. If the child is missing at construction,
 * a link-addition subscription retries SubscribeToChild. Once RangeListener is set, later retries
 * return at once. Every subscription handle is collected in one list that Dispose releases and
 * clears.
 */
namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    using System;
    using System.Collections.Generic;

    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
    using Siemens.Welrator.PlcSim.Common.Util;

    internal class SliderRelevantRowChanges : IDisposable
    {
        private readonly ISimTableRow Row;

        private ObjectChangeListener RangeListener;

        private readonly ObjectChangeListener RowListener;

        private readonly List<IDisposable> Subscriptions = new List<IDisposable>();

        /// <summary>
        /// Initialised with an empty delegate so FireChanged can invoke it without a null check.
        /// </summary>
        public event Action Changed = delegate { };

        public SliderRelevantRowChanges(ISimTableRow row)
        {
            Row = row;
            RowListener = new ObjectChangeListener(Row.CoreObject);
            Subscriptions.Add(RowListener.SubscribeToAttributeSetChanges("IAddress", FireChanged));
            Subscriptions.Add(
                RowListener.SubscribeToAttributeSetChanges("IFormattableRow", FireChanged));
            Subscriptions.Add(
                RowListener.SubscribeToLinkAdditions(SliderUtil.GetChildLinkName(), FireChanged));
            SubscribeToChild();
        }

        private void SubscribeToChild()
        {
            // Guards against attaching a second listener to the range child when later link
            // additions call this again.
            if (RangeListener != null) {
                return;
            }

            var child = SliderUtil.GetSliderRangeObject(Row.CoreObject, false);
            if (child == null) {
                // This retry handler stays subscribed after it succeeds; later link additions hit
                // the early return above.
                Subscriptions.Add(
                    RowListener.SubscribeToLinkAdditions(SliderUtil.GetChildLinkName(),
                        SubscribeToChild));
                return;
            }

            RangeListener = new ObjectChangeListener(child);
            Subscriptions.Add(RangeListener.SubscribeToAttributeSetChanges("ISliderRange", FireChanged));
        }

        public void Dispose()
        {
            foreach (var dispose in Subscriptions) {
                dispose?.Dispose();
            }

            Subscriptions.Clear();
            RowListener?.Dispose();
        }

        private void FireChanged()
        {
            Changed();
        }
    }
}
