/*
 * Builds a WCF client channel of contract type T. The endpoint address is the base URL and the
 * service name joined with no separator, so the base URL must already end in one. The binding uses
 * TLS transport with username and password credentials in the message, turns off the security
 * context and the reliable session, and allows messages up to int.MaxValue bytes. Each call
 * creates a new ChannelFactory. The caller must close the returned channel by casting it to
 * ICommunicationObject.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Xml;
using System;

namespace QuareVo
{
    #region ZalvarioConnectionHelper

    static class ZalvarioConnectionHelper<T>
    {
        public static T GetFactory(string serviceBase, string arkrivBasisSvcUrl, string userName, string passWord)
        {
            var svcUrl = arkrivBasisSvcUrl + serviceBase;
            // The Security.Mode set in the initializer replaces the constructor's
            // SecurityMode.Message. The mode actually used is TransportWithMessageCredential,
            // which needs an HTTPS address.
            var wsHttpBinding = new WSHttpBinding(SecurityMode.Message, true)
            {
                MaxBufferPoolSize = 0x80000,
                MaxReceivedMessageSize = 2147483647L,
                ReceiveTimeout = TimeSpan.FromMinutes(10.0),
                SendTimeout = TimeSpan.FromMinutes(1.0),
                Name = "wsHttpUsernamePassword",
                ReaderQuotas = new XmlDictionaryReaderQuotas
                {
                    MaxArrayLength = 0x7fffffff,
                    MaxBytesPerRead = 0x7fffffff,
                    MaxDepth = 0x20,
                    MaxNameTableCharCount = 0x7fffffff,
                    MaxStringContentLength = 0x7fffffff
                },
                Security = { Mode = SecurityMode.TransportWithMessageCredential, Message = { ClientCredentialType = MessageCredentialType.UserName, EstablishSecurityContext = false, NegotiateServiceCredential = false } },
                ReliableSession = { Enabled = false }
            };

            // Instantiate the ChannelFactory
            var endPoint = new EndpointAddress(svcUrl);


            var channelFactory = new ChannelFactory<T>(wsHttpBinding, endPoint);
            
            // The default ClientCredentials behavior is swapped for a new one that carries the
            // given user name and password, so the endpoint ends up with exactly one credentials
            // behavior.
            var credub = channelFactory.Endpoint.Behaviors.Find<ClientCredentials>();
            channelFactory.Endpoint.Behaviors.Remove(credub);

            var myClientCredential = new ClientCredentials();
            myClientCredential.UserName.UserName = userName;
            myClientCredential.UserName.Password = passWord;

            channelFactory.Endpoint.Behaviors.Add(myClientCredential);

            // Create the Proxy Channel

            return channelFactory.CreateChannel();
        }
    }

    #endregion
}
