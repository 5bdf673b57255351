/*
 * Session-free client form of the portal contract, with Open and Close in place of Login and
 * Logout.
 */
namespace SelsaRo.AIF.MOM.MOMIntegrationPortal
{
    public interface IMOMIntegrationPortalForClient : IMOMBaseSettingForClient, ISystemIntegrationForClient
    {
        string GetMOMSrvConfiguration();

        bool UpdataMOMSrvConfiguration(string sXmlConfig);

        string GetError(string sKey);

        void Open();

        void Close();
    }
}
