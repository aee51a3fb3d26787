/*
 * Checks a password typed into the know-how protection dialogs, whether it arrives as a string or
 * a SecurePassword, and reports the first failing rule through IErrorInfo. Rules run in order:
 * blank, longer than 30, shorter than 8, then any byte outside the printable ASCII range 32 to
 * 126.
 */
using System.ComponentModel;
using System.Globalization;
using System.Text;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.DomainServices;

namespace Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection.DialogPropertyAdapter
{
    internal class ChartKhpDialogPropertyAdapterValidator : IPropertyValidateValue
    {
        private readonly bool m_IsNewPassword;

        /// <summary>
        /// Non-ASCII letters are refused only in a new password, so a chart protected with such a
        /// password before can still be unprotected with it.
        /// </summary>
        internal ChartKhpDialogPropertyAdapterValidator(bool isNewPassword)
        {
            m_IsNewPassword = isNewPassword;
        }

        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo,
            IErrorInfo errorInfo)
        {
            var securePassword = inputValue as SecurePassword;

            // A null input fails without any error text, and so does any type that is neither
            // string nor SecurePassword.
            if (inputValue == null)
            {
                return false;
            }

            if (inputValue is string) // TypeConverter always generates a string, never a SecureString
            {
                return Validate(inputValue.ToString(), errorInfo);
            }

            if (securePassword != null)
            {
                var plainString = securePassword.GetPlain();
                return Validate(plainString, errorInfo);
            }

            return false;
        }

        private bool Validate(string inputPw, IErrorInfo errorInfo)
        {
            // Whitespace-only input counts as empty, so eight spaces get the no-input message, not
            // a length message.
            if (string.IsNullOrWhiteSpace(inputPw))
            {
                errorInfo.ErrorState = ErrorState.Error;
                errorInfo.ErrorDescription = ChartKhpResources.PasswordDialog_Error_NoInput;

                return false;
            }

            // Lengths count UTF-16 characters: 30 is allowed and 31 refused; 8 is allowed and 7
            // refused.
            if (inputPw.Length > 30)
            {
                errorInfo.ErrorState = ErrorState.Error;
                errorInfo.ErrorDescription = ChartKhpResources.PasswordDialog_Error_PasswordMoreThanMaxLength;
                return false;
            }

            if (inputPw.Length < 8)
            {
                errorInfo.ErrorState = ErrorState.Error;
                errorInfo.ErrorDescription = ChartKhpResources.PasswordDialog_Error_PasswordLessThanMinLength;
                return false;
            }

            if (HasNonAsciiCharacters(inputPw))
            {
                errorInfo.ErrorState = ErrorState.Error;
                errorInfo.ErrorDescription = ChartKhpResources.PasswordDialog_Error_PasswordHasNonAsciiChars;
                return false;
            }

            return true;
        }

        private bool HasNonAsciiCharacters(string input)
        {
            // With UTF-8 a character such as 'ä' becomes the bytes 195 and 164, above 126, and is
            // refused; with ASCII encoding it becomes '?' (63) and passes. Control characters
            // below 32 are refused in both modes.
            var bytes = (m_IsNewPassword ? Encoding.UTF8 : Encoding.ASCII).GetBytes(input);

            for (var i = 0; i < bytes.Length; i++)
            {
                if (bytes[i] < 32 || bytes[i] > 126)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
