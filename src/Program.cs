/*
 * Starts the portal: opens the database that the XML configuration names, creating its tables
 * from the schema file when they are missing, and publishes the server object over TCP.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using System.Xml;
using Mono.Data.Sqlite;

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal
{
    public class Program
    {
        /// <summary>
        /// Takes the configuration file as its first argument, else MOMSrvConfiguration.xml beside
        /// the program, prints the server's URL and runs until it is killed.
        /// </summary>
        public static void Main(string[] args)
        {
            string sConfigFile = args.Length > 0 ? args[0]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MOMSrvConfiguration.xml");
            Console.WriteLine(Publish(CreateServer(sConfigFile), sConfigFile));
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Opens the configured database file (a relative path lies in the configuration file's
        /// folder), creates the missing tables and returns the server object on it.
        /// </summary>
        public static MOMIntegrationPortalServer CreateServer(string sConfigFile)
        {
            string sDatabaseFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(sConfigFile))
                , ReadSetting(sConfigFile, "DatabaseFile"));
            SqliteConnection oConnection = new SqliteConnection("Data Source=" + sDatabaseFile);
            oConnection.Open();
            new SqliteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory
                , "MOMIntegrationPortal.sql")), oConnection).ExecuteNonQuery();
            return new MOMIntegrationPortalServer(sConfigFile, oConnection);
        }

        /// <summary>
        /// Registers a TCP channel on the configured port, publishes oServer on it as
        /// MOMIntegrationPortal and returns its URL.
        /// </summary>
        public static string Publish(MOMIntegrationPortalServer oServer, string sConfigFile)
        {
            string sPort = ReadSetting(sConfigFile, "Port");
            ChannelServices.RegisterChannel(new TcpChannel(int.Parse(sPort)), false);
            RemotingServices.Marshal(oServer, "MOMIntegrationPortal");
            return "tcp://localhost:" + sPort + "/MOMIntegrationPortal";
        }

        private static string ReadSetting(string sConfigFile, string sName)
        {
            XmlDocument oConfig = new XmlDocument();
            oConfig.Load(sConfigFile);
            return oConfig.DocumentElement[sName].InnerText;
        }
    }
}
