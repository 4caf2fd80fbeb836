/*
 * Names four wizard page styles: Standard, Welcome, Finish and Custom.
 */
using System.Windows.Forms;
using DevExpress.XtraWizard;
using FDVUserMessage;

namespace LanmeVia.Controls
{
	public enum WizardPageStyle
	{
		Standard,
		Welcome,
		Finish,
		Custom
	}
}
