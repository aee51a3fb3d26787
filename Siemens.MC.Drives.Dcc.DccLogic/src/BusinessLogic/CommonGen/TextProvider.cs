/*
 * Looks up localized texts by entry id in a resource set whose type each subclass supplies through
 * GenSpecificResourcesType.
 */
using System;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;
using System.Resources;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.CommonGen
{
    internal abstract class TextProvider : ITextProvider
    {
        /// <summary>
        /// In the actual generation, it should point publicly to
        /// <code>Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Common.TextProvider.DccLogicTexts</code>
        /// </summary>
        public abstract Type GenSpecificResourcesType { get; }

        public string this[string textEntryId]
        {
            get
            {
                // A new ResourceManager is built on every lookup, so each call rereads
                // GenSpecificResourcesType.
                var resourceManager =
                    new ResourceManager(GenSpecificResourcesType);
                var returnedText = resourceManager.GetObject(textEntryId);
                // An unknown id makes GetObject return null, which the indexer passes on as null.
                return returnedText?.ToString();
            }
        }
    }
}
