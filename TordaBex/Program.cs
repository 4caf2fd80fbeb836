/*
 * Starts the WinForms application. It registers DevExpress skins and visual styles, then builds
 * the startup arguments from a network-deployed activation URL's query string or, failing that,
 * from the command line. It passes them to FDVStart.StartDravoRia and runs the form that call
 * returns. When cStartData.UseCad is set, a cCadService is created before the message loop and
 * disposed after it ends.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Deployment.Application;
using System.Web;

using DevExpress.Skins;

using FDVLib;
using FDVUserMessage;
using FDVStartup;
using GaldeVik;

namespace TordaBex
{
   static class Program
    {
       static cCadService currentservice;
       static private NameValueCollection GetQueryStringParameters()
        {
            NameValueCollection nvc = new NameValueCollection();

            // Returns an empty collection when the app is not network-deployed or has no
            // activation URL, which sends Main down the command-line path.
            if (ApplicationDeployment.IsNetworkDeployed && ApplicationDeployment.CurrentDeployment.ActivationUri != null)
            {
                nvc = HttpUtility.ParseQueryString(ApplicationDeployment.CurrentDeployment.ActivationUri.Query);
            }

            return nvc;
        }

       [STAThread]
        static void Main(string[] args)
        {
            DevExpress.UserSkins.BonusSkins.Register();
            SkinManager.EnableFormSkins();
            SkinManager.Default.RegisterAssembly(typeof(DevExpress.UserSkins.BonusSkins).Assembly);
            Application.EnableVisualStyles();

            string exepath = Application.ExecutablePath;
            // Defaults to the executable path; a network-deployed install uses its deployment data
            // directory instead.
            string datapath = exepath;
            if (ApplicationDeployment.IsNetworkDeployed)
            {
                datapath = ApplicationDeployment.CurrentDeployment.DataDirectory;
            }

            cStartData.JTArgs = new Hashtable();
            Properties.Settings config = Properties.Settings.Default;

            // Hashtable.Add throws on a duplicate key, so these empty defaults can be seeded only
            // once.
            cStartData.JTArgs.Add("DatabaseAlias", "");
            cStartData.JTArgs.Add("Username", "");
            cStartData.JTArgs.Add("Password", "");

            NameValueCollection parameters = GetQueryStringParameters();
            string[] newargs = null;
            if (parameters.Count > 0)
            {
                for (int i = 0; i < parameters.Count; i++)
                {
                    // Rejoins each pair, so ?Username=abc becomes "Username=abc"; a repeated key
                    // arrives comma-joined.
                    cStartData.ParseJTParameter(parameters.GetKey(i) + "=" + parameters.Get(i), "url");
                }
                cStartData.UseIniFile = false;
            }
            else
            {
                newargs = FDVStart.SetJTArgs(args);
            }

            // On the URL path newargs is still null.
            Form startform = FDVStart.StartDravoRia(newargs, exepath, datapath, true);

            // Start CAD service
            if (cStartData.UseCad)
            {
                cUserMessage.ShowDebugMessage("Initsialiserer CAD Service");
                currentservice = new cCadService();
            }

            if (startform != null)
            {
                cUserMessage.ShowDebugMessage("Kjører startform");
                Application.Run(startform);
            }

            // Runs even when startform was null, so the service is disposed either way.
            if (cStartData.UseCad)
            {
                currentservice.Dispose();
            }
        }
    }
}
