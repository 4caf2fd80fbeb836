using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DravaVo;

namespace NorbeVo
{
    /// <summary>
    /// Shows the config options the data will be generated with (optionList, set by the caller
    /// before ShowDialog); OK goes on with them, Cancel stops the generation.
    /// </summary>
    public class OptionListForm : Form
    {
        public List<StepGenDataConfigOption> optionList = new List<StepGenDataConfigOption>();

        private readonly ListBox optionBox = new ListBox();

        public OptionListForm()
        {
            Text = "Options";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 300);

            optionBox.SetBounds(10, 10, 380, 245);
            optionBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(optionBox);

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(234, 265), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(315, 265), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;

            Load += delegate
            {
                optionBox.Items.Clear();
                foreach (StepGenDataConfigOption option in optionList)
                    optionBox.Items.Add(option.text);
            };
        }
    }
}
