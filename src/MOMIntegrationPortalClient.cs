/*
 * Client library of the portal: a proxy whose calls on IMOMIntegrationPortalForClient go to the
 * server member of the same name with this client's session appended.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal
{
    /// <summary>
    /// The transparent proxy from Create sends every interface call to Invoke. Only Open sets
    /// m_oServer and m_sSessionID, so Open has to come first; a call before it fails on the null
    /// server and returns that exception to the caller.
    /// </summary>
    public class MOMIntegrationPortalClient : RealProxy
    {
        private string m_sUrl;
        private IMOMIntegrationPortal m_oServer;
        private string m_sSessionID;

        private MOMIntegrationPortalClient(string sUrl) : base(typeof(IMOMIntegrationPortalForClient))
        {
            m_sUrl = sUrl;
        }

        /// <summary>
        /// Returns the client of the server at sUrl, e.g. tcp://localhost:8085/MOMIntegrationPortal.
        /// </summary>
        public static IMOMIntegrationPortalForClient Create(string sUrl)
        {
            return (IMOMIntegrationPortalForClient)new MOMIntegrationPortalClient(sUrl).GetTransparentProxy();
        }

        /// <summary>
        /// Open connects and logs in, Close logs out, and GetError passes the session first. Every
        /// other call goes to the server member of the same name with the session added last, e.g.
        /// GetAppTypes(5) runs GetAppTypes(5, session).
        /// </summary>
        public override IMessage Invoke(IMessage oMessage)
        {
            IMethodCallMessage oCall = (IMethodCallMessage)oMessage;
            object[] oArgs = oCall.Args;
            try
            {
                object oResult = null;
                if (oCall.MethodName == "Open")
                {
                    // The channel is registered only when none named "tcp" exists, so a second
                    // Open in the same process reuses it.
                    if (ChannelServices.GetChannel("tcp") == null)
                        ChannelServices.RegisterChannel(new TcpClientChannel(), false);
                    m_oServer = (IMOMIntegrationPortal)Activator.GetObject(typeof(IMOMIntegrationPortal), m_sUrl);
                    m_sSessionID = m_oServer.Login();
                }
                else if (oCall.MethodName == "Close")
                    m_oServer.Logout(m_sSessionID);
                else if (oCall.MethodName == "GetError")
                    oResult = m_oServer.GetError(m_sSessionID, (string)oArgs[0]);
                else
                {
                    ArrayList oServerArgs = new ArrayList(oArgs);
                    oServerArgs.Add(m_sSessionID);
                    object[] oAllArgs = oServerArgs.ToArray();
                    // Replace maps e.g. AppendMsgTypeCategoriesForIB to the server's
                    // AppendMsgTypeCategories.
                    oResult = FindServerMember(oCall.MethodName.Replace("CategoriesForIB", "Categories")).Invoke(m_oServer, oAllArgs);
                    // Copying back hands out parameters, such as AppendIBEntity's iAppSysID, to
                    // the caller; the appended session is left out.
                    Array.Copy(oAllArgs, oArgs, oArgs.Length);
                }
                return new ReturnMessage(oResult, oArgs, oArgs.Length, oCall.LogicalCallContext, oCall);
            }
            catch (Exception e)
            {
                // Reflection wraps the server's exception in TargetInvocationException; unwrapping
                // lets the caller catch the server's own one.
                return new ReturnMessage(e is TargetInvocationException ? e.InnerException : e, oCall);
            }
        }

        private static MethodInfo FindServerMember(string sName)
        {
            // GetMethod on an interface does not search the interfaces it extends, so each of
            // those is tried in turn and the first match is kept.
            MethodInfo oMember = typeof(IMOMIntegrationPortal).GetMethod(sName);
            foreach (Type oType in typeof(IMOMIntegrationPortal).GetInterfaces())
                oMember = oMember ?? oType.GetMethod(sName);
            return oMember;
        }
    }
}
