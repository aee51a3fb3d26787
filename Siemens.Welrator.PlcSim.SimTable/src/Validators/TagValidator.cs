/*
 * Checks the tag part of an address typed into a table row and reports the result only through
 * errorInfo, since ValidateValue returns true on every path. A tag the address already accepts, or
 * an empty one, passes without a lookup. Any other tag is searched for in the TagService given to
 * the constructor. A tag that is not found gets one localized message, and a tag that is found but
 * is not a leaf element gets a second message.
 */
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload;
using Siemens.Welrator.PlcSim.VariableService.Tags;

namespace Siemens.Welrator.PlcSim.SimTable.Validators
{
    public class TagValidator : IPropertyValidateValue
    {
        private readonly MultiLanguageString ErrorText;
        private readonly TagService TagService;
        private readonly MultiLanguageString StructText;

        public TagValidator(TagService tagService)
        {
            // The instance registers itself as the singleton when it is constructed.
            this.RegisterSingleton();
            // Both messages are loaded once here, and ToString is called on them only when an
            // error is reported.
            ErrorText = MultiLanguage.Load(() => Errors.Tag);
            StructText = MultiLanguage.Load(() => Errors.Struct);
            TagService = tagService;
        }

        public virtual bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo,
            IErrorInfo errorInfo)
        {
            // Starts as Error, and only a valid or empty tag clears it below.
            errorInfo.ErrorState = ErrorState.Error;
            var address = inputValue as IAddress;

            if (address == null)
                return true;
            
            // The tag service is searched only for tags that the address itself does not accept.
            if (address.TagIsValid || string.IsNullOrEmpty(address.Tag))
            {
                errorInfo.ErrorState = ErrorState.Valid;
                return true;
            }

            // A null result is the only case that produces the not-found message.
            var tagInstance = TagService.FindTag(address.Tag);
            if (tagInstance == null)
            {
                errorInfo.ErrorDescription = ErrorText.ToString();
                errorInfo.ErrorState = ErrorState.Error;
            }
            else if (!tagInstance.IsLeaf)
            {
                errorInfo.ErrorDescription = StructText.ToString();
                errorInfo.ErrorState = ErrorState.Error;
            }
            else
            {
                errorInfo.ErrorState = ErrorState.Valid;
            }

            return true;
        }
    }
}
