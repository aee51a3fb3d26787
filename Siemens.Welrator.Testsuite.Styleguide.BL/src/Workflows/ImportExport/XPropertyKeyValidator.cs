/*
 * Filters an imported property dictionary in place, keeping only the keys Author, Version and
 * Comment and removing every other key from the caller's own dictionary. It also marks, in a
 * private table, which of those three keys were seen. IsValidKey does all of this in one pass, so
 * it must be called after construction for anything to happen.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport
{
    internal class XPropertyKeyValidator
    {
        /// <summary>
        /// Imported properties to be validated
        /// </summary>
        private readonly Dictionary<string, string> m_ImportedProperties;


        /// <summary>
        /// Known property keys and whether they were found in the imported properties
        /// </summary>
        private Dictionary<string, bool> m_PropertyAttributes = new Dictionary<string, bool>()
        {
            {"Author", false},
            {"Version" , false },
            {"Comment", false }
        };

        /// <summary>
        /// Constructor for Valid objects of <see cref="XPropertyKeyValidator"/>
        /// </summary>
        /// <param name="importedProperties">Imported properties</param>
        internal XPropertyKeyValidator(ref Dictionary<string, string> importedProperties)
        {
            if (importedProperties == null)
            {
                throw new ArgumentNullException(nameof(importedProperties));
            }

            // The caller's dictionary is kept by reference, not copied, so removals made in
            // IsValidKey are visible to the caller.
            m_ImportedProperties = importedProperties;
        }

        internal void IsValidKey()
        {
            // Keys are collected first and removed after the loop, because changing a Dictionary
            // while enumerating it throws InvalidOperationException.
            List<string> propertiesToRemove = new List<string>();
            foreach (var item in m_ImportedProperties)
            {
                // Matching is exact and case-sensitive; for example "author" falls to the default
                // branch and is removed.
                switch (item.Key)
                {
                    case "Author":
                        ValidateKey(item.Key);
                        break;
                    case "Version":
                        ValidateKey(item.Key);
                        break;
                    case "Comment":
                        ValidateKey(item.Key);
                        break;
                    default:
                        propertiesToRemove.Add(item.Key);
                        break;
                }
            }

            foreach (var key in propertiesToRemove)
            {
                m_ImportedProperties.Remove(key);
            }
        }

        /// <summary>
        /// Sets the flag for a recognised key to true; seeing the same key again leaves it true.
        /// </summary>
        private void ValidateKey(string key)
        {
            if (m_PropertyAttributes.ContainsKey(key))
            {
                m_PropertyAttributes[key] = true;
            }
        }
    }
}
