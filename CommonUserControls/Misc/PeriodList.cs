/*
 * Shows the given list in a read-only grid, in a centred 600 by 400 window closed by one OK
 * button.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace CommonUserControls.Misc
{
    /// <summary>
    /// Shows a list of periods (the periods an invoice covers), one row each, read only.
    /// </summary>
    public class PeriodList : Form
    {
        public PeriodList(IList periods)
        {
            Text = "Perioder";
            StartPosition = FormStartPosition.CenterParent;
            Width = 600;
            Height = 400;

            DataGridView grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            grid.DataSource = periods;

            Button close = new Button();
            close.Text = "OK";
            // The same button is both AcceptButton and CancelButton, so Enter, Escape and a click
            // all close the form with DialogResult.OK.
            close.DialogResult = DialogResult.OK;
            close.Dock = DockStyle.Bottom;

            // Added first, the grid fills whatever space the bottom-docked button leaves.
            Controls.Add(grid);
            Controls.Add(close);
            AcceptButton = close;
            CancelButton = close;
        }
    }
}
