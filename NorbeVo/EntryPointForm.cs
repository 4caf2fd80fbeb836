using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DravaVo;

namespace NorbeVo
{
    /// <summary>
    /// Shows the model nodes the data is generated from (entryPoints) and lets the user choose
    /// whether quantities are split into part quantities by DelProsjekt. DelProsjekt holds the
    /// choice after OK.
    /// </summary>
    public class EntryPointForm : Form
    {
        public List<StepLoadNode> entryPoints = new List<StepLoadNode>();

        private readonly ListBox entryPointBox = new ListBox();
        private readonly CheckBox delProsjektCheck = new CheckBox();

        public bool DelProsjekt { get { return delProsjektCheck.Checked; } set { delProsjektCheck.Checked = value; } }

        public EntryPointForm()
        {
            Text = "Entry points";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 300);

            entryPointBox.SetBounds(10, 10, 380, 215);
            entryPointBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(entryPointBox);

            delProsjektCheck.Text = "Part quantities by DelProsjekt";
            delProsjektCheck.SetBounds(10, 235, 380, 20);
            delProsjektCheck.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Controls.Add(delProsjektCheck);

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(234, 265), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(315, 265), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;

            Load += delegate
            {
                entryPointBox.Items.Clear();
                foreach (StepLoadNode node in entryPoints)
                    entryPointBox.Items.Add(node.DisplayName);
            };
        }
    }
}
