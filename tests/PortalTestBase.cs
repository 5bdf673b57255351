// Every test gets a portal of its own, on a new database, as Program creates it.
using System;
using System.Data;
using System.IO;

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal
{
    public abstract class PortalTestBase
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own portal and
        /// session.
        /// </summary>
        protected readonly IMOMIntegrationPortal m_oPortal;
        protected readonly string m_sSession;

        protected PortalTestBase()
        {
            // CreateServer only opens the database and builds the server; nothing is published, so
            // no port is bound here.
            m_oPortal = Program.CreateServer(NewConfigFile(8085));
            m_sSession = m_oPortal.Login();
        }

        protected static string NewConfigFile(int iPort)
        {
            // A new GUID-named folder per call, so a relative database path in the configuration
            // resolves to a file no other test uses.
            string sFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(sFolder);
            string sConfigFile = Path.Combine(sFolder, "MOMSrvConfiguration.xml");
            // Every 8085 in the shipped configuration text becomes iPort.
            File.WriteAllText(sConfigFile, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory
                , "MOMSrvConfiguration.xml")).Replace("8085", iPort.ToString()));
            return sConfigFile;
        }

        protected static int Count(DataSet oData)
        {
            return oData.Tables[0].Rows.Count;
        }

        protected static string Cell(DataSet oData, string sColumn)
        {
            // Reads the first table's first row, so it throws when that table is empty.
            return oData.Tables[0].Rows[0][sColumn].ToString();
        }
    }
}
