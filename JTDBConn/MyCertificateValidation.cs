/*
 * Supplies two certificate checks: one for the older ICertificatePolicy interface and one as a
 * RemoteCertificateValidationCallback, which cDBConn installs for web-service connections.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace JTDBConn
{
    public class MyCertificateValidation : ICertificatePolicy
    {
        //override CheckValidationResult
        public bool CheckValidationResult(
            ServicePoint srvpoint,
            X509Certificate cert,
            WebRequest request,
            int problem)
        {
            // accept only certificates without validation problems
            return problem == 0;
        }



        public static bool IgnoreCertificateErrorHandler(
            object sender,
            System.Security.Cryptography.X509Certificates.X509Certificate certificate,
            System.Security.Cryptography.X509Certificates.X509Chain chain,
            System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Accepts the server certificate only when .NET reports no name, chain or availability
            // error; any error rejects the HTTPS connection.
            return sslPolicyErrors == SslPolicyErrors.None;
        }
    }
}
