/*
 * Checks the server's session and error handling, its configuration read and write, and calls made
 * remotely through the client. A session from Login is accepted until Logout, after which calls
 * throw ApplicationException. A failing call returns false or null, and its message stays
 * retrievable through GetError under the session and member name. The last test publishes its own
 * server on port 18085 and talks to it through a client that holds its own session.
 */
using System;
using Xunit;

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal
{
    public class ServerTests : PortalTestBase
    {
        [Fact]
        public void SessionIsCheckedUntilLogout()
        {
            Assert.NotNull(m_oPortal.GetAppSystems(m_sSession));
            m_oPortal.Logout(m_sSession);
            Assert.Throws<ApplicationException>(() => m_oPortal.GetAppSystems(m_sSession));
            Assert.Throws<ApplicationException>(() => m_oPortal.GetError(null, "GetAppSystems"));
        }

        [Fact]
        public void FailureIsKeptForItsSessionUnderTheCalledMember()
        {
            Assert.False(m_oPortal.DeleteAppSystem(42, m_sSession));
            Assert.Equal("No row matched", m_oPortal.GetError(m_sSession, "DeleteAppSystem"));
            Assert.Null(m_oPortal.GetData("SELECT * FROM NoSuchTable", m_sSession));
            Assert.Contains("NoSuchTable", m_oPortal.GetError(m_sSession, "GetData"));
            // A member that has not failed gives an empty error, and a new session has no error
            // even for a member that failed in another session.
            Assert.Equal("", m_oPortal.GetError(m_sSession, "GetAppSystems"));
            Assert.Equal("", m_oPortal.GetError(m_oPortal.Login(), "DeleteAppSystem"));
        }

        [Fact]
        public void ConfigurationIsReadAndOnlyWellFormedXmlSaved()
        {
            string sConfig = m_oPortal.GetMOMSrvConfiguration(m_sSession);
            Assert.Contains("<Port>8085</Port>", sConfig);
            // An unclosed element is rejected, an error is recorded, and the saved text stays as
            // it was.
            Assert.False(m_oPortal.UpdataMOMSrvConfiguration("<MOMSrvConfiguration>", m_sSession));
            Assert.NotEqual("", m_oPortal.GetError(m_sSession, "UpdataMOMSrvConfiguration"));
            Assert.Equal(sConfig, m_oPortal.GetMOMSrvConfiguration(m_sSession));
            Assert.True(m_oPortal.UpdataMOMSrvConfiguration(sConfig.Replace("8085", "8086"), m_sSession));
            Assert.Contains("<Port>8086</Port>", m_oPortal.GetMOMSrvConfiguration(m_sSession));
        }

        [Fact]
        public void ClientCallsTheServerWithItsSession()
        {
            string sConfigFile = NewConfigFile(18085);
            // Uses port 18085 instead of the 8085 configured for the other tests, and publishes
            // before the client connects to the returned URL.
            IMOMIntegrationPortalForClient oClient = MOMIntegrationPortalClient.Create(Program.Publish(Program.CreateServer(sConfigFile), sConfigFile));
            oClient.Open();
            int iSys;
            // The new system's ID comes back through the out parameter.
            oClient.AppendIBEntity("ERP", "", "ERPSys", "", "", out iSys, "");
            Assert.Equal(iSys.ToString(), Cell(oClient.GetAppSystems(), "AppSysID"));
            // The delete is expected to fail on a FOREIGN KEY, so AppendIBEntity is expected to
            // have created rows that reference the system.
            Assert.False(oClient.DeleteAppSystem(iSys));
            Assert.Contains("FOREIGN KEY", oClient.GetError("DeleteAppSystem"));
            oClient.Close();
            // After Close the client's session is no longer accepted, so the next call throws.
            Assert.Throws<ApplicationException>(() => oClient.GetAppSystems());
        }
    }
}
