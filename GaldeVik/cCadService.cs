using System;
using Teigha.Runtime;
using Teigha.ApplicationServices;

namespace GaldeVik
{
    /// <summary>
    /// Owns the engine Services instance until disposed. The constructor runs in a fixed order:
    /// activation, engine start, module load, host services, then the plot style path.
    /// </summary>
    public class cCadService : IDisposable
    {
        private Services _svcs = null;

        public cCadService()
        {
            // Activation code
            Services.odActivate("YOUR_ACTIVATION_USER_INFO", "YOUR_ACTIVATION_SIGNATURE");

            // Initialize static for CAD/BIM platform engine
            _svcs = new Services();

            // Load PlotSettingsValidator after Services.
            // PlotSettingValidator supports user defined paper sizes
            // by custom PAGESETUP program.
            Teigha.Runtime.SystemObjects.DynamicLinker.LoadApp("PlotSettingsValidator", false, false);

            // The host services are built from the Services instance, so they can only be created
            // after it exists.
            GaldeVik.HostAppServ hostServices = new GaldeVik.HostAppServ(_svcs);

            // Initialize HostApplicationServices
            Teigha.DatabaseServices.HostApplicationServices.Current = (Teigha.DatabaseServices.HostApplicationServices)hostServices;

            // support relative paths in form: {product tag}/{informative path}
            // relative paths like this can exist in ctb/stb files located via Plot and Page Setup Manager
            // because {product tag} is defined by Products.xml file
            // PrinterStyleSheetDir is defined by Products.xml   
            Environment.SetEnvironmentVariable("DDPLOTSTYLEPATHS", hostServices.FindConfigPath(String.Format("PrinterStyleSheetDir")));

            FDVUserMessage.cUserMessage.ShowDebugMessage("Ferdig - new cCadService()");
        }


        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            // Bomb out if we've already been here
            if (_svcs != null)
            {
                _svcs.Dispose();
                // Clearing the field makes a second Dispose call do nothing instead of disposing
                // the engine twice.
                _svcs = null;
            }
        }
    }
}
