/*
 * Wraps a client for the matrikkel basis web service and turns its replies into a DataTable or
 * plain strings. The constructor builds the client, sets user-name credentials and one
 * MatrikkelKontekst, and each query method sends that same context with its request. HentKodeListe
 * flattens every returned code into table rows, and HentAdresser reduces the first address the
 * service finds for a property to one line of text.
 */
using System;
using System.Data;
using System.ServiceModel;

using GImatrikkelWS;

namespace IxtaVio
{
    public class HentMatrikkelBasisData
    {
        /// <summary>
        /// The client and the context are created once in the constructor and shared by all calls
        /// on the instance.
        /// </summary>
        MatrikkelBasisPortClient matrbasisservice;
        MatrikkelKontekst matrcontext;
        string matr_username = "<matrikkel-username>";
        string matr_password = "<matrikkel-password>";

        /// <summary>
        /// Builds one row per code from all code lists; Kodetype holds the runtime class name in
        /// lower case, so a KoordinatsystemKode item gives "koordinatsystemkode", which keeps rows
        /// from different lists apart.
        /// </summary>
        public DataTable HentKodeListe()
        {
            DataTable respTable = new DataTable();
            respTable.Columns.Add(new DataColumn("Kodetype", typeof(string)));
            respTable.Columns.Add(new DataColumn("Kode", typeof(string)));
            respTable.Columns.Add(new DataColumn("Beskrivelse", typeof(string)));

            foreach (GImatrikkelWS.Kode kode in matrbasisservice.HentAlleKodelister(matrcontext))
            {
                DataRow row;


                row = respTable.NewRow();
                row["Kodetype"] = kode.GetType().Name.ToLower();
                row["Kode"] = kode.kodeverdi;
                row["Beskrivelse"] = kode.kodebeskrivelse;
                respTable.Rows.Add(row);

            }

            return respTable;

        }

        /// <summary>
        /// Returns the bruksnavn of the unit the service returns, which is null when the reply
        /// carries none, since that member is optional.
        /// </summary>
        public string HentEiendomsdata(string gnr, string bnr)
        {
            GImatrikkelWS.Matrikkelnummer matrNr = new GImatrikkelWS.Matrikkelnummer();
            matrNr.kommunenummer = "0219";
            matrNr.gaardsnummer = Convert.ToInt64(46);
            matrNr.bruksnummer = Convert.ToInt64(308);
            matrNr.seksjonsnummer = Convert.ToInt64(1);

            Matrikkelenhet enhet = matrbasisservice.HentMatrikkelenhet(matrNr, matrcontext);

            return enhet.bruksnavn;

        }

        /// <summary>
        /// Returns true when the service lists at least one address, with s_adresse taken from the
        /// first entry only; any empty input gives false and "", and a non-numeric number string
        /// makes Convert.ToInt64 throw.
        /// </summary>
        public bool HentAdresser(string s_knr, string s_gnr, string s_bnr, string s_snr, out string s_adresse)
        {
            bool b_res = false;

            s_adresse = "";

            if (s_knr.Length > 0 && s_gnr.Length > 0 && s_bnr.Length > 0 && s_snr.Length > 0)
            {

            
                GImatrikkelWS.Matrikkelnummer matrNr = new GImatrikkelWS.Matrikkelnummer();
                matrNr.kommunenummer = s_knr;
                matrNr.gaardsnummer = Convert.ToInt64(s_gnr);
                matrNr.bruksnummer = Convert.ToInt64(s_bnr);
                matrNr.seksjonsnummer = Convert.ToInt64(s_snr);

                GImatrikkelWS.AdresseIdentListe lst = matrbasisservice.FinnAdresserForMatrikkelenhet(matrNr, matrcontext);

                if (lst.Count > 0)
                {
                    GImatrikkelWS.AdresseIdent adr = (GImatrikkelWS.AdresseIdent)lst[0];

                    // Exact type match, so any other AdresseIdent type leaves s_adresse empty
                    // while b_res still becomes true; e.g. adressenavn "Storgata", nummer 5,
                    // bokstav "B" gives "Storgata 5B".
                    if (adr.GetType() == typeof(GImatrikkelWS.MatrikkeladresseIdent))
                    {
                        //Matrikkeladresse
                        s_adresse = ((MatrikkeladresseIdent)adr).matrikkelNummer.kommunenummer + "/" +
                                    ((MatrikkeladresseIdent)adr).matrikkelNummer.gaardsnummer.ToString() + "/" +
                                    ((MatrikkeladresseIdent)adr).matrikkelNummer.bruksnummer + "/" +
                                    ((MatrikkeladresseIdent)adr).matrikkelNummer.seksjonsnummer;
                    }
                    else if (adr.GetType() == typeof(GImatrikkelWS.VegadresseIdent))
                    {
                        //Vegadresse
                        s_adresse = ((VegadresseIdent)adr).adressenavn + " " + ((VegadresseIdent)adr).nummer + ((VegadresseIdent)adr).bokstav;
                    }

                    b_res = true;
                }
            }

            return b_res;

        }

        /// <summary>
        /// Credentials are assigned here, before any method of this class calls the service.
        /// </summary>
        public HentMatrikkelBasisData()
        {
            //Setup services...
            matrbasisservice = new MatrikkelBasisPortClient();

            matrbasisservice.ClientCredentials.UserName.UserName = matr_username;
            matrbasisservice.ClientCredentials.UserName.Password = matr_password;

            matrcontext = new MatrikkelKontekst();
            GImatrikkelWS.KoordinatsystemKode kodeverdi = new GImatrikkelWS.KoordinatsystemKode();

            // The code value is sent as the string "22".
            kodeverdi.kodeverdi = Convert.ToString(22);
            matrcontext.koordinatsystem = kodeverdi;
            matrcontext.spraak = "";
            matrcontext.klientnavn = "";
            matrcontext.klientversjon = "";
            matrcontext.systemversjon = "";

        }

        /// <summary>
        /// Holds the same three values as a HentKodeListe row.
        /// </summary>
        public class MatrikkelKodeListe
        {
            public string kodetype;
            public string kode;
            public string beskrivelse;
        }
    }
}
