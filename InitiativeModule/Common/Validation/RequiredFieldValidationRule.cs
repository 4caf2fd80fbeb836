/*
 * Fails validation with a critical, localized "missing value" error when the value is null, empty
 * or whitespace only.
 */
using DevExpress.XtraEditors.DXErrorProvider;
using FDVLib;

namespace InitiativeModule.Common.Validation
{
    public class RequiredFieldValidationRule : ValidationRule
    {

        public RequiredFieldValidationRule()
        {
            ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
            ErrorType = ErrorType.Critical;
        }

        public override bool Validate(System.Windows.Forms.Control control, object value)
        {
            // Non-string values are checked through ToString, so a value such as 0 passes.
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
            {
                return false;
            }
            return true;
        }
    }
}
