/*
 * Maps an additional-property type string to its validator, through one factory instance created
 * the first time GetInstance is read. The MemberType, DataType and BlockType validators each exist
 * once and are handed to every caller that asks for that type. A blank or unknown type instead
 * gets a new NullAdditionalPropertyValidator, which flags all three attribute names as invalid.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using Siemens.Welrator.Testsuite.Styleguide.Services.ValidationEngine.DefaultValidationEngine;
using Siemens.Welrator.Testsuite.Styleguide.Services.ValidationEngine.DefaultValidationEngine.AdditionalProperty;

namespace Siemens.Welrator.Testsuite.Styleguide.Services
{
    internal sealed class AdditionalPropertyCheckerFactory
    {
        private class Constants
        {
            internal const String MemberTypeType = "MemberType";
            internal const String DataTypeType = "DataType";
            internal const String BlockTypeType = "BlockType";
        }

        /// <summary>
        /// Keys are compared case-sensitively, so "blocktype" finds no entry and falls back to the
        /// null validator. The three instances are shared, so any state they kept would be seen by
        /// every caller.
        /// </summary>
        private readonly Dictionary<String, IAdditionalPropertyValidator> m_autoCorrectingValidators = new Dictionary<String, IAdditionalPropertyValidator>()
        {
            {Constants.MemberTypeType, new MemberTypeValidator()},
            {Constants.DataTypeType, new DataTypeValidator()},
            {Constants.BlockTypeType, new BlockTypeValidator()},
        };

        private AdditionalPropertyCheckerFactory()
        {
        }

        internal static AdditionalPropertyCheckerFactory GetInstance
        {
            get { return FactoryInstance.Value; }
        }

        /// <summary>
        /// Lazy in its default mode runs the private constructor once, even when several threads
        /// read GetInstance at the same time.
        /// </summary>
        private static readonly Lazy<AdditionalPropertyCheckerFactory> FactoryInstance = new Lazy<AdditionalPropertyCheckerFactory>(() => new AdditionalPropertyCheckerFactory());

        internal IAdditionalPropertyValidator GetAdditionalPropertyValidator(String type,
                                                                      Boolean injectMissingInfo = false)
        {
            // Null is caught here, before ContainsKey, which throws on a null key.
            if (String.IsNullOrWhiteSpace(type))
            {
                return new NullAdditionalPropertyValidator();
            }
            if (!m_autoCorrectingValidators.ContainsKey(type))
            {
                return new NullAdditionalPropertyValidator();
            }
            return m_autoCorrectingValidators[type];
        }
    }


}
