/*
 * Per-user settings editor: ReadIniFile and the Save handler both build the file name from
 * JTLib.cStartData.GetIniFilePath(), the literal "DravoRia", the Windows account name without its
 * domain part, and ".ini". Reading decrypts each line with DeCryptate and copies the value of each
 * recognized key into the editors. Saving writes each non-null editor value as an encrypted
 * "Key=value" line, asks cStartData to reload the file, and then raises jtiniconfigclose. Cancel
 * only raises jtiniconfigclose. The constructor loads the file, so the editors already show the
 * saved values when the control first appears.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Security.Principal;

namespace SeldaNex
{
 /// <summary>
 /// cJTIniConfig
 /// </summary>
 public partial class cJTIniConfig : DevExpress.XtraEditors.XtraUserControl
 {
  /// <summary>
  /// Triggered when the user press cancel or save
  /// </summary>
  public event System.EventHandler jtiniconfigclose;

  /// <summary>
  /// Constructor
  /// </summary>
  public cJTIniConfig()
  {
   //
   // Required for Windows Form Designer support
   //
   InitializeComponent();

   ReadIniFile();
  }

  /// <summary>
  /// Load ini-file
  /// </summary>
  public void ReadIniFile()
  {

   // Strips the domain part from the account name, e.g. "DOMAIN\jdoe" becomes "jdoe";
   // btn_save_Click repeats this step so both methods use the same file.
   string spcusername = WindowsIdentity.GetCurrent().Name;
   if (spcusername.IndexOf(@"\") > -1)
                        spcusername = spcusername.Substring(spcusername.IndexOf(@"\") + 1);

            string sFileName = JTLib.cStartData.GetIniFilePath() + "\\DravoRia" + spcusername + ".ini";

   // When no file exists yet, the editors stay empty and the radio group has no selection.
   if (File.Exists(sFileName))
   {
                string S;
                using (StreamReader SR = File.OpenText(sFileName))
                {
                    while ((S = SR.ReadLine()) != null)
                    {
                        // Each line is decrypted on its own because Save encrypts line by line.
                        S = JTLib.cStartData.DeCryptate(S);
                        // The offset for each value is the key length plus one, which skips the
                        // "=" sign: "Logon=OS" yields "OS", which matches one of the radio item
                        // values "Yes", "No" or "OS".
                        if (S.Length > 5 && S.Substring(0, 5) == "Logon")
                        {
                            string slogontype = S.Substring(6);
                            radio_logontype.EditValue = slogontype;
                        }
                        else if (S.Length > 8 && S.Substring(0, 8) == "Username")
                        {
                            // The user name is upper-cased on load, whatever case it was saved in.
                            string susername = S.Substring(9).ToUpper();
                            txb_username.EditValue = susername;
                        }
                        else if (S.Length > 8 && S.Substring(0, 8) == "Password")
                        {
                            string spassword = S.Substring(9);
                            txb_password.EditValue = spassword;
                        }
                        else if (S.Length > 13 && S.Substring(0, 13) == "DatabaseAlias")
                        {
                            string sdatabase = S.Substring(14);
                            txb_database.EditValue = sdatabase;
                        }
                        else if (S.Length > 9 && S.Substring(0, 10) == "JTTempPath")
                        {
                            string sMaildata = S.Substring(11);
                            txb_temppath.EditValue = sMaildata;
                        }
                    }
                }
            }
  }

  private void btn_save_Click(object sender, System.EventArgs e)
  {
   string spcusername = WindowsIdentity.GetCurrent().Name;
   if (spcusername.IndexOf(@"\") > -1)
                spcusername = spcusername.Substring(spcusername.IndexOf(@"\") + 1);

            string sLocalPath = JTLib.cStartData.GetIniFilePath();
            string sFileName = sLocalPath + "\\DravoRia" + spcusername + ".ini";

   if (!Directory.Exists(sLocalPath))
   {
    Directory.CreateDirectory(sLocalPath);
   }

   // This overwrites the whole file, so a value whose editor is null is dropped from it.
   StreamWriter SW = new StreamWriter(sFileName);
   
            if (radio_logontype.EditValue != null)
                SW.WriteLine(JTLib.cStartData.Cryptate("Logon=" + radio_logontype.EditValue.ToString()));

            if (txb_username.EditValue != null)
                SW.WriteLine(JTLib.cStartData.Cryptate("Username=" + txb_username.EditValue.ToString()));

            if (txb_password.EditValue != null)
                SW.WriteLine(JTLib.cStartData.Cryptate("Password=" + txb_password.EditValue.ToString()));

            if (txb_database.EditValue != null)
                SW.WriteLine(JTLib.cStartData.Cryptate("DatabaseAlias=" + txb_database.EditValue.ToString()));

            if (txb_temppath.EditValue != null)
                SW.WriteLine(JTLib.cStartData.Cryptate("JTTempPath=" + txb_temppath.EditValue.ToString()));

            SW.Close();

            // Makes the rest of the program pick up the new values before the host closes.
            JTLib.cStartData.ReadIniFile();

   if (jtiniconfigclose != null)
      jtiniconfigclose(this, new System.EventArgs());

  }
  private void btn_cancel_Click(object sender, System.EventArgs e)
  {
   if (jtiniconfigclose != null)
      jtiniconfigclose(this, new System.EventArgs());
  }
 }
}
