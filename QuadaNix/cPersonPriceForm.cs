using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using FDVUserMessage;

namespace QuadaNix
{
	/// <summary>
	/// The price of a person in a firm: the price periods, newest first, and a new price that is
	/// registered from today (the open period is closed as of today). Opened from the person grid
	/// for a saved person row.
	/// </summary>
	public class cPersonPriceForm : XtraForm
	{
		private DatabaseHandler activeconn;
		private string s_person_k;
		private string s_firma_k;
		private GridControl grid_prices;
		private SpinEdit spin_newprice;
		private SimpleButton btn_register;
		private SimpleButton btn_close;

		public cPersonPriceForm(DatabaseHandler conn, string s_pers_k, string s_firm_k, string s_pers_t)
		{
			activeconn = conn;
			s_person_k = s_pers_k;
			s_firma_k = s_firm_k;

			this.Text = s_pers_t;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Size = new System.Drawing.Size(420, 360);

			grid_prices = new GridControl();
			grid_prices.Dock = DockStyle.Fill;

			PanelControl pan_new = new PanelControl();
			pan_new.Dock = DockStyle.Bottom;
			pan_new.Height = 40;

			LabelControl lbl_newprice = new LabelControl();
			lbl_newprice.Text = cJTApplicationText.GetUserMessage("NEWPRICE") + ":";
			lbl_newprice.Location = new System.Drawing.Point(8, 12);

			spin_newprice = new SpinEdit();
			spin_newprice.Location = new System.Drawing.Point(110, 9);
			spin_newprice.Width = 100;

			btn_register = new SimpleButton();
			btn_register.Text = cJTApplicationText.GetUserMessage("MSave");
			btn_register.Location = new System.Drawing.Point(220, 8);
			btn_register.Click += new EventHandler(btn_register_Click);

			btn_close = new SimpleButton();
			btn_close.Text = cJTApplicationText.GetUserMessage("BTNCancel");
			btn_close.Location = new System.Drawing.Point(310, 8);
			btn_close.DialogResult = DialogResult.Cancel;

			pan_new.Controls.Add(lbl_newprice);
			pan_new.Controls.Add(spin_newprice);
			pan_new.Controls.Add(btn_register);
			pan_new.Controls.Add(btn_close);

			this.Controls.Add(grid_prices);
			this.Controls.Add(pan_new);
			this.CancelButton = btn_close;

			ShowPrices();
		}

		private void ShowPrices()
		{
			DataSet ds_prices = cCodes.GetPriceHistory(activeconn, s_person_k, s_firma_k);
			grid_prices.DataSource = ds_prices.Tables.Count > 0 ? ds_prices.Tables[0] : null;
		}

		/// <summary>
		/// Registers the new price from today and shows the periods again; an error is shown to the
		/// user and the periods stay as they were.
		/// </summary>
		private void btn_register_Click(object sender, EventArgs e)
		{
			string s_ret = cCodes.RegisterNewPrice(activeconn, s_person_k, s_firma_k, Convert.ToInt32(spin_newprice.Value));
			if (s_ret != "OK")
			{
				cUserMessage.ShowMessage(s_ret);
				return;
			}
			ShowPrices();
		}
	}
}
