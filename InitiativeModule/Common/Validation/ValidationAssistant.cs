using DevExpress.XtraEditors.DXErrorProvider;
using System.Collections.Generic;
using System.Windows.Forms;

namespace InitiativeModule.Common.Validation
{
    public class ValidationAssistant
    {
        private static ValidationAssistant instance = null;
        private static ValidationAssistant Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ValidationAssistant();
                }

                return instance;
            }
        }

        /// <summary>
        /// Controls are used as keys by reference.
        /// </summary>
        private Dictionary<object, DXValidationProvider> ValidationDictionary { get; set; }

        private ValidationAssistant()
        {
            ValidationDictionary = new Dictionary<object, DXValidationProvider>();
        }

        /// <summary>
        /// Adds a validation rule for a control in the provided parent control
        /// </summary>
        /// <param name="validationRule">the rule itself</param>
        /// <param name="control">the tested control</param>
        /// <param name="parentControl">the parent control</param>
        public static void AddValidationRuleForControlWithParent(ValidationRule validationRule, Control control, Control parentControl)
        {
            DXValidationProvider validationProvider = null;
            // There is one provider per parent, so every rule added under the same parent shares
            // it.
            if (Instance.ValidationDictionary.ContainsKey(parentControl))
            {
                validationProvider = Instance.ValidationDictionary[parentControl];
            }
            else
            {
                // Manual mode keeps the rules from firing as the user edits. They run only when
                // ValidateControl is called for this parent.
                validationProvider = new DXValidationProvider()
                {
                    ValidationMode = ValidationMode.Manual
                };

                Instance.ValidationDictionary.Add(parentControl, validationProvider);
            }

            validationProvider.SetValidationRule(control, validationRule);
        }

        /// <summary>
        ///  invokes the control validation
        /// </summary>
        /// <param name="control">the control to validate</param>
        /// <returns>true if validated, false if not</returns>
        public static bool ValidateControl(Control control)
        {
            // Look up by the parent control passed when the rules were added, not by the input
            // field. A control that was never registered as a parent passes without any check.
            return !Instance.ValidationDictionary.ContainsKey(control) ? true : Instance.ValidationDictionary[control].Validate();
        }
    }
}
