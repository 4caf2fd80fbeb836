// Stand-in for System.Deployment.Application.ApplicationDeployment (ClickOnce), which Mono does not
// have. A program run here is never started through a ClickOnce deployment, so it is not network
// deployed and has no current deployment.
using System;

namespace System.Deployment.Application
{
    public class ApplicationDeployment
    {
        public static bool IsNetworkDeployed
        {
            get { return false; }
        }

        public static ApplicationDeployment CurrentDeployment
        {
            get { throw new InvalidOperationException("The application is not network deployed."); }
        }

        public Uri ActivationUri { get; private set; }

        public string DataDirectory { get; private set; }
    }
}
