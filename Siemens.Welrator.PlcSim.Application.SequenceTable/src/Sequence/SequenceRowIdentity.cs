/*
 * Builds the display identity of a sequence row from two parts: its time text, formatted by the
 * parent table's converter, and the tag or address resolved for the row.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.Sequence.TypeConverters;
using Siemens.Welrator.PlcSim.VariableService;

namespace Siemens.Welrator.PlcSim.Sequence
{
    /// <summary>
    /// Calculates the <see cref="IRowIdentity.Get"/> function for a SequenceRow
    /// </summary>
    // ReSharper disable once ClassNeverInstantiated.Global
    public class SequenceRowIdentity : IRowIdentity
    {
        private readonly RowIdentityTagOrAddress RowIdentityTagOrAddress;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="rowIdentityTagOrAddress">Resolves the <see cref="RowIdentityResult"/> for the row identity</param>
        public SequenceRowIdentity(RowIdentityTagOrAddress rowIdentityTagOrAddress)
        {
            // Registers this instance through the singleton extension as soon as it is
            // constructed.
            UnitySingletonExtension.RegisterSingleton(this);
            RowIdentityTagOrAddress = rowIdentityTagOrAddress;
        }

        /// <summary>
        /// See <see cref="IRowIdentity.Get"/>.
        /// </summary>
        public RowIdentityResult Get(ICoreObject row)
        {
            // The time converter comes from the row's parent, so the row must belong to a table.
            var parent = row.GetParent();
            var converter = SequenceTimeConverter.GetBl(parent);
            var sequenceRow = row.GetAttributes<ISequenceRow>();

            string text = converter.ConvertToString(sequenceRow);
            var identity = RowIdentityTagOrAddress.Get(row);
            // An empty identity string selects the format without address; otherwise the time text
            // and the identity string both fill the format. The identity type passes into the
            // result unchanged.
            var result = string.IsNullOrEmpty(identity.String.ToString())
                    ? MultiLanguage.Load(() => SequenceRowIdentityResources.FormatWithoutAddress, text)
                    : MultiLanguage.Load(() => SequenceRowIdentityResources.Format, text, identity.String);

            return new RowIdentityResult(identity.Type, result);
        }
    }
}
