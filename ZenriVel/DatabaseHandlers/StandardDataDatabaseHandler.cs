using System;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Drawing;
using System.IO;


using FDVLib;

using CommonLibraries.DatabaseManager;


namespace ZenriVel.DatabaseHandlers
{
    public class StandardDataDatabaseHandler
    {
        // hent orginasjonsbilde firmalogo
        public static Image FirmaLogo()
        {
            Image image = null;

            string retVal = "OK";

            try
            {
                MemoryStream ms = null;
                // Reads only a non-empty logo for pos '1'. dbms_lob ties this query to Oracle.
                retVal = ActiveDatabase.DatabaseHandler.ReadBlob("select firmalogo from jt_kunde where dbms_lob.getlength(firmalogo) > 0 and pos = '1'", ref ms);
                if (retVal != "OK")
                    throw new DatabaseException(retVal);

                if (ms != null)
                {
                    // A Bitmap needs its stream open for as long as the image lives, so the image
                    // is copied before the stream is closed.
                    using (Bitmap tmp = new Bitmap(ms))
                        image = new Bitmap(tmp);
                    ms.Close();
                }
            }
            catch (Exception)
            {
            }

            return image;
        }

        // firma navn
        public static string FirmaNavn()
        {
            return cStartData.CustomerName;
        }
    }
}
