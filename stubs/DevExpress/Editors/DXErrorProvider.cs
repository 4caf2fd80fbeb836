// Stand-in for DevExpress XtraEditors.DXErrorProvider: error icons beside controls and validation rules run on demand.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType { None, Default, Critical = 4 }
    public enum ValidationMode { Auto = 1, Manual }

    /// <summary>Shows an error text beside a control (a Windows Forms ErrorProvider underneath).</summary>
    public class DXErrorProvider : Component
    {
        readonly ErrorProvider provider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };

        public DXErrorProvider() { }

        public void SetError(Control control, string errorText, ErrorType errorType)
        {
            if (control == null) return;
            provider.SetError(control, errorType == ErrorType.None ? "" : errorText ?? "");
        }

        protected override void Dispose(bool disposing) { if (disposing) provider.Dispose(); base.Dispose(disposing); }
    }

    /// <summary>A rule a control's value must meet; its error text and type are shown when it fails.</summary>
    public abstract class ValidationRuleBase
    {
        public string ErrorText { get; set; } = "";
        public ErrorType ErrorType { get; set; } = ErrorType.Default;
        public abstract bool Validate(Control control, object value);
    }

    public class ValidationRule : ValidationRuleBase
    {
        public override bool Validate(Control control, object value) { return true; }
    }

    /// <summary>Runs the rules set on controls and shows the errors of those that fail.</summary>
    public class DXValidationProvider : DXErrorProvider
    {
        readonly Dictionary<Control, ValidationRuleBase> rules = new Dictionary<Control, ValidationRuleBase>();

        public DXValidationProvider() { }

        public ValidationMode ValidationMode { get; set; }

        public void SetValidationRule(Control control, ValidationRuleBase rule)
        {
            if (control == null) return;
            if (rule == null) { rules.Remove(control); return; }
            bool added = !rules.ContainsKey(control);
            rules[control] = rule;
            if (added && ValidationMode == ValidationMode.Auto) control.Validating += (s, e) => Validate(control);
        }


        static object ValueOf(Control c) { return c is BaseEdit e ? e.EditValue : c.Text; }

        /// <summary>Checks every rule; true when all pass.</summary>
        public bool Validate()
        {
            bool ok = true;
            foreach (var c in new List<Control>(rules.Keys)) ok &= Validate(c);
            return ok;
        }

        public bool Validate(Control control)
        {
            ValidationRuleBase rule;
            if (!rules.TryGetValue(control, out rule)) return true;
            bool ok = rule.Validate(control, ValueOf(control));
            SetError(control, ok ? "" : rule.ErrorText, ok ? ErrorType.None : rule.ErrorType);
            return ok;
        }
    }
}
