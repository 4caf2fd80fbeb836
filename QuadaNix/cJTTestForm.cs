/*
 * Runs invoice test cases and shows their results. Each column in the group box has a run button,
 * a text box and a delete button. The run button puts the run's timestamp in the text box and
 * colors the box green or red from CheckInvoice. The delete button passes that box's text to
 * InvoiceTest.DeleteTestDataForTimeStamp, so it expects a run in the same session to have filled
 * the box. The remaining methods work on the active database directly: rewriting blob text,
 * linking job specifications to master rows, saving an image, or dumping mobile data sets to XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using FDVSQL.Funksjonstester;
using FDVUserMessage;

namespace QuadaNix
{
    public partial class cJTTestForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Recurrence settings that btn_Click copies into the day check boxes and text editors.
        /// </summary>
        private SeldaNex.cJTRecurrenceInfo rec;
        /// <summary>
        /// Plain method rather than a constructor; it only builds the designer controls.
        /// </summary>
        public void cJTTestFormOld5()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The null check lets the form close when det_grid was never created.
        /// </summary>
        private void cJTTestForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (det_grid != null)
            {
               det_grid.Dispose();
            }
        }
        /// <summary>
        /// Plain method rather than a constructor. It builds the controls, opens a new database
        /// handler and resolves the session user. It then saves an image file through cJTMobileData
        /// and commits.
        /// </summary>
        public void cJTTestFormOld()
        {
            InitializeComponent();
            DataSet ds = new DataSet();

            ActiveDatabase.DatabaseHandler = FDVLib.HelpClasses.CreateNewDatabaseHandler();
            String dbuser = "";
            // GetText fills dbuser by reference; only the exact result "OK" counts as success,
            // anything else throws below.
            String res = ActiveDatabase.DatabaseHandler.GetText("select user from dual", ref dbuser);
            if (res == "OK")
            {
                cStartData.JTUser = dbuser;
            }
            else
            {
                throw new DatabaseException("Could not find DBUser");
            }
            // Needs cStartData.JTUser set first, which is why the user lookup comes before this
            // line.
            cStartData startData = new cStartData(ActiveDatabase.DatabaseHandler, cStartData.JTUser);
            cJTApplicationText txt = new cJTApplicationText();

            DataSet ds2 = new DataSet();
            byte[] bytes = cImages.GetByteFromFile(@"c:\bilder\flowers.jpg");
            bool newim = false;

            res = cJTMobileData.SaveAndRelateImage(ActiveDatabase.DatabaseHandler, bytes, @"c:\bilder\flowers.jpg",
                "J", "-900012","", DateTime.Now,"",
                ref newim);


            if (res != "OK")
            {
                MessageBox.Show(res);
            }
            // Commits even when the save returned an error; the error has only been shown in a
            // message box.
            ActiveDatabase.DatabaseHandler.Commit();
            
        }

        public cJTTestForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A day box is checked only when its flag equals "J", so any other value, including empty,
        /// leaves it unchecked. WeekOfMonth goes through Convert.ToInt32 before display.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            monday.Checked = rec.OnMonday == "J";
            tuesday.Checked = rec.OnTuesday == "J";
            wednesday.Checked = rec.OnWednesday == "J";
            thursday.Checked = rec.OnThursday == "J";
            friday.Checked = rec.OnFriday == "J";
            saturday.Checked = rec.OnSaturday == "J";
            sunday.Checked = rec.OnSunday == "J";
            txb_ukeimnd.EditValue = Convert.ToInt32(rec.WeekOfMonth);
            txb_dagnr.EditValue = rec.DayNumber;
            txb_mnd.EditValue = rec.Month;
            txb_perioditet.EditValue = rec.Periodicity;
            txb_type.EditValue = rec.RecurrenceType;
        }


        /// <summary>
        /// Pages through work orders and then codes, writing each returned DataSet to its own XML
        /// file. Both loops share one ticks value and one file counter.
        /// </summary>
        public void cJTTestForm6()
        {

            bool gotdata = false;
            String jobtuser = cStartData.JTUser;
            int tulp = 1;
            string ticks = cFunctions.JTTicks().ToString();
            // Each pass writes its set before the loop tests gotdata again, so the pass that sets
            // gotdata still gets a file. For example, two work order passes write wo1 and wo2, and
            // the code files then start at code3.
            while (!gotdata)
            {
                DataSet ds = new DataSet();

                cJTMobileData.GetWorkOrdersFromQueryID(ActiveDatabase.DatabaseHandler, "704", ref ds, false, ticks, ref gotdata);
                ds.WriteXml("c:\\temp\\wo" + tulp.ToString() + ".xml");
                tulp++;

            }
            // The first loop leaves gotdata true; without this reset the code loop would never
            // run.
            gotdata = false;
            while (!gotdata)
            {
                DataSet ds = new DataSet();

                cJTMobileData.GetCodes(ActiveDatabase.DatabaseHandler, ref ds, ticks, ref gotdata);
                ds.WriteXml("c:\\temp\\code" + tulp.ToString() + ".xml");
                tulp++;

            }
        }
        private void SignAll()
        {
        }

        /// <summary>
        /// Copies each non-empty kommentar into the TEKST blob of the same row, as raw UTF-16
        /// characters.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            DataTable dt = HelpClasses.GetDataTable("select objectid, kommentar from t29jobb_spesifikasjon");
            foreach (DataRow dr in dt.Rows)
            {
                String tekst = dr["kommentar"].ToString();
                if (tekst.Length > 0)
                {
                    // Two bytes per char, so "abc" becomes 6 bytes; BlockCopy then copies the char
                    // array's memory unchanged.
                    byte[] bytes = new byte[tekst.Length * sizeof(char)];
                    System.Buffer.BlockCopy(tekst.ToCharArray(), 0, bytes, 0, bytes.Length);
                    MemoryStream ms = new MemoryStream(bytes);
                    cDBDoc.UpdateBlobText(ActiveDatabase.DatabaseHandler, ref ms, Convert.ToInt32(dr["objectid"]), "T29JOBB_SPESIFIKASJON", "TEKST");
                }
            }
        }

        private void simpleButton2_Click(object sender, EventArgs e)
        {
            SignAll();
        }

        /// <summary>
        /// For each distinct combination of jobbspes_k, hvatid_forf and tidant_forf, makes a copy
        /// with objid 0 from the first equipment-bound row. It then points every equipment-bound
        /// row of that combination at the copy.
        /// </summary>
        private void simpleButton3_Click(object sender, EventArgs e)
        {
            DataTable dt = HelpClasses.GetDataTable("select distinct jobbspes_k, hvatid_forf, tidant_forf from t29jobb_spesifikasjon");
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Single quotes are doubled so the values fit inside SQL string literals;
                    // tidant_forf is inserted unquoted as a number.
                    String jobbspesk = dr["jobbspes_k"].ToString().Replace("'", "''");
                    String hvatidforf = dr["hvatid_forf"].ToString().Replace("'", "''");
                    DataTable dtmaster = HelpClasses.GetDataTable("select objectid, objid from t29jobb_spesifikasjon where objid <> 0 and jobbspes_k = '" + jobbspesk + "' and hvatid_forf = '" + hvatidforf + "' and tidant_forf = " + dr["tidant_forf"].ToString());
                    if (dtmaster.Rows.Count > 0)
                    {
                        cJobSpes.CopyJobSpesToEquipment(ActiveDatabase.DatabaseHandler, dtmaster.Rows[0][0].ToString(), "0", true);
                        // Finds the objid 0 row for the same key; a result of 0 skips the linking
                        // step.
                        Int32 masterjs = HelpClasses.GetDBInt("select objectid from t29jobb_spesifikasjon where objid = 0 and jobbspes_k = '" + jobbspesk + "' and hvatid_forf = '" + hvatidforf + "' and tidant_forf = " + dr["tidant_forf"].ToString());
                        if (masterjs != 0)
                        {
                            foreach (DataRow dr2 in dtmaster.Rows)
                            {
                                // Each equipment row gets masterjs set and also gets a
                                // rel_aos_equipment row pairing the master with its objid.
                                HelpClasses.RunUpdateCommand("update t29jobb_spesifikasjon set masterjs = "+masterjs.ToString()+" where objectid = "+dr2["objectid"].ToString());
                                HelpClasses.RunInsertCommand("insert into rel_aos_equipment (js_objectid, objid) values ("+masterjs.ToString()+", "+dr2["objid"].ToString()+")");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Test case 1 adds its invoices before checking; the timestamp shown is what
        /// simpleButton5_Click later deletes by.
        /// </summary>
        private void simpleButton4_Click(object sender, EventArgs e)
        {
            InvoiceTest itc = InvoiceTestCases.TestCase1();
            itc.AddNewInvoices();
            if (!itc.CheckInvoice())
            {
                textEdit1.Properties.Appearance.BackColor = Color.Red;
            }
            else
            {
                textEdit1.Properties.Appearance.BackColor = Color.Green;
            }
            textEdit1.EditValue = itc.TimeStamp;
        }

        private void simpleButton5_Click(object sender, EventArgs e)
        {
            // EditValue is read as text, so the box must hold a timestamp from a previous run.
            InvoiceTest.DeleteTestDataForTimeStamp(textEdit1.EditValue.ToString());
        }

        /// <summary>
        /// Opens the test overview spreadsheet with whatever program the shell associates with it.
        /// </summary>
        private void simpleButton1_Click_1(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(@"J:\05_IT\060_Forvaltning\FDV\ISY Eiendom 8\Tester\Test av fakturering og regulering.xlsx");
        }

        /// <summary>
        /// Runs only CheckInvoice on test case 2, without calling AddNewInvoices first.
        /// </summary>
        private void simpleButton2_Click_1(object sender, EventArgs e)
        {
            InvoiceTest itc = InvoiceTestCases.TestCase2();
            if (!itc.CheckInvoice())
            {
                textEdit2.Properties.Appearance.BackColor = Color.Red;
            }
            else
            {
                textEdit2.Properties.Appearance.BackColor = Color.Green;
            }
            textEdit2.EditValue = itc.TimeStamp;
        }

        private void simpleButton3_Click_1(object sender, EventArgs e)
        {
            InvoiceTest.DeleteTestDataForTimeStamp(textEdit2.EditValue.ToString());
        }

        private void simpleButton6_Click(object sender, EventArgs e)
        {
            InvoiceTest itc = InvoiceTestCases.TestCase3();
            if (!itc.CheckInvoice())
            {
                textEdit3.Properties.Appearance.BackColor = Color.Red;
            }
            else
            {
                textEdit3.Properties.Appearance.BackColor = Color.Green;
            }
            textEdit3.EditValue = itc.TimeStamp;
        }

        private void simpleButton7_Click(object sender, EventArgs e)
        {
            InvoiceTest.DeleteTestDataForTimeStamp(textEdit3.EditValue.ToString());
        }

        private void simpleButton8_Click(object sender, EventArgs e)
        {
            // Passes the literal "all" where the other delete buttons pass a timestamp.
            InvoiceTest.DeleteTestDataForTimeStamp("all");
        }

        private void simpleButton9_Click(object sender, EventArgs e)
        {
            InvoiceTest itc = InvoiceTestCases.TestCase4();
            if (!itc.CheckInvoice())
            {
                textEdit4.Properties.Appearance.BackColor = Color.Red;
            }
            else
            {
                textEdit4.Properties.Appearance.BackColor = Color.Green;
            }
            textEdit4.EditValue = itc.TimeStamp;
        }

        private void simpleButton10_Click(object sender, EventArgs e)
        {
            InvoiceTest.DeleteTestDataForTimeStamp(textEdit4.EditValue.ToString());
        }

        /// <summary>
        /// Runs every case in order: add, check, then delete its data. It stops at the first
        /// failure, leaving that case's data in the database.
        /// </summary>
        private void simpleButton11_Click(object sender, EventArgs e)
        {
            JTWaitForm wf = new JTWaitForm("Tester og tester - vennligst vær tålmodig");
            wf.SetNewSize(350,60);
            try
            {
                wf.Show();
                // Refresh paints the wait form before the loop blocks the UI thread.
                wf.Refresh();
                List<InvoiceTest> testCases = InvoiceTestCases.AllTestCases();
                bool feil = false;
                foreach (InvoiceTest itc in testCases)
                {
                    itc.AddNewInvoices();
                    if (!itc.CheckInvoice())
                    {
                        feil = true;
                        break;
                    }
                    itc.DeleteTestFromDatabase();
                }
                if (feil)
                {
                    // Colors the form background, not the per-case text boxes.
                    BackColor = Color.Red;
                }
                else
                {
                    BackColor = Color.Green;
                }
            }
            catch(DatabaseException de)
            {
                cUserMessage.ShowMessage(de.DatabaseMessage, cStartData.JTAppMainName);
            }
            finally
            {
                wf.Close();
            }
        }

        /// <summary>
        /// Same pattern as the other single-case runners, writing to textEdit5, which
        /// simpleButton13_Click reads.
        /// </summary>
        private void simpleButton12_Click(object sender, EventArgs e)
        {
            InvoiceTest invtest = InvoiceTestCases.TestCase5();
            if (!invtest.CheckInvoice())
            {
                textEdit5.Properties.Appearance.BackColor = Color.Red;
            }
            else
            {
                textEdit5.Properties.Appearance.BackColor = Color.Green;
            }
            textEdit5.EditValue = invtest.TimeStamp;
        }

        private void simpleButton13_Click(object sender, EventArgs e)
        {
            InvoiceTest.DeleteTestDataForTimeStamp(textEdit5.EditValue.ToString());
        }

        /// <summary>
        /// Test case 6 result and timestamp go to textEdit6, read by simpleButton15_Click.
        /// </summary>
        private void simpleButton14_Click(object sender, EventArgs e)
        {
            InvoiceTest invtest = InvoiceTestCases.TestCase6();
            if (!invtest.CheckInvoice())
            {
                textEdit6.Properties.Appearance.BackColor = Color.Red;
            }
            else
            {
                textEdit6.Properties.Appearance.BackColor = Color.Green;
            }
            textEdit6.EditValue = invtest.TimeStamp;
        }

        private void simpleButton15_Click(object sender, EventArgs e)
        {
            InvoiceTest.DeleteTestDataForTimeStamp(textEdit6.EditValue.ToString());
        }

        /// <summary>
        /// Test case 7 result and timestamp go to textEdit7, read by simpleButton17_Click.
        /// </summary>
        private void simpleButton16_Click(object sender, EventArgs e)
        {
            InvoiceTest invtest = InvoiceTestCases.TestCase7();
            if (!invtest.CheckInvoice())
            {
                textEdit7.Properties.Appearance.BackColor = Color.Red;
            }
            else
            {
                textEdit7.Properties.Appearance.BackColor = Color.Green;
            }
            textEdit7.EditValue = invtest.TimeStamp;
        }

        private void simpleButton17_Click(object sender, EventArgs e)
        {
            InvoiceTest.DeleteTestDataForTimeStamp(textEdit7.EditValue.ToString());
        }
    }
}
