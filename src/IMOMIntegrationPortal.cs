/*
 * Joins base-setting and system-integration contracts, adding string configuration read and
 * update, keyed error lookup, Login and Logout.
 */
namespace SelsaRo.AIF.MOM.MOMIntegrationPortal
{
    public interface IMOMIntegrationPortal : IMOMBaseSetting, ISystemIntegration
    {
        string GetMOMSrvConfiguration(string sSessionID);

        bool UpdataMOMSrvConfiguration(string sXmlConfig, string sSessionID);

        string GetError(string sSessionID, string sKey);

        string Login();

        void Logout(string sSessionID);
    }
}
