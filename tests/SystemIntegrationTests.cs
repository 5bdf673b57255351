/*
 * Exercises the portal's interface-broker operations end to end under one logged-in session:
 * entities with their app systems, message types, tags, filters, channels, subscriptions,
 * published messages and generated SQL scripts. Most tests start from AppendInterface, which
 * chains appends so that each returned id feeds the next call. Results are then checked through
 * the portal's own getters, or through raw SQL read back with the Cell and Count helpers. The last
 * test replays generated scripts on a second server.
 */
using Xunit;

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal
{
    public class SystemIntegrationTests : PortalTestBase
    {
        // Entity sEntityTag, app type Sales, msg type Order with a filter, related tag Out.
        private int AppendInterface(string sEntityTag, out int iMsgType)
        {
            int iSys;
            // The entity append also creates an app system named from the tag plus "Sys" and hands
            // back its id through iSys, which the app type below is attached to.
            m_oPortal.AppendIBEntity(sEntityTag, "", sEntityTag + "Sys", "", "", out iSys, "", m_sSession);
            int iType = m_oPortal.AppendAppTypeForIB("Sales", "", "", "", iSys, m_sSession);
            int iFilter = m_oPortal.AppendMsgFilterForIB("F", "", "", "", m_sSession);
            // The extended properties are a semicolon-separated key=value string; tests later read
            // single keys such as version from it.
            iMsgType = m_oPortal.AppendMsgTypeForIB(true, "Order", "", "<a x='1'/>", "owner=sales; version=2", iType, 0, iFilter, "", m_sSession);
            int iTag = m_oPortal.AppendAppTagForIB(true, "Out", "", "", iType, "", m_sSession);
            m_oPortal.AppendMsgTypeAndAppTagRelationForIB(iTag, iMsgType, m_sSession);
            // Returns the tag id, while the message type id leaves through the out parameter, so
            // callers get both ends of the relation made above.
            return iTag;
        }

        [Fact]
        public void IBEntityAppendsItsAppSystem()
        {
            int iSys;
            int iEntity = m_oPortal.AppendIBEntity("ERP", "", "ERPSys", "", "", out iSys, "", m_sSession);
            // The entity row must carry the app system id returned through the out parameter of
            // the append.
            Assert.Equal(iSys.ToString(), Cell(m_oPortal.GetIBEntities(m_sSession), "AppSysID"));
            Assert.True(m_oPortal.ModifyIBEntity(iEntity, "ERP", "", "a=1;", "", m_sSession));
            Assert.True(m_oPortal.DeleteIBEntity(iEntity, m_sSession));
        }

        [Fact]
        public void IBRowsKeepExtendedProperties()
        {
            int iMsg, iTag = AppendInterface("ERP", out iMsg);
            // "version=2" in the properties string yields "2" for that key.
            Assert.Equal("2", m_oPortal.GetMsgTypeExPropertyForIB(iMsg, "version", m_sSession));
            Assert.Null(m_oPortal.GetMsgTypeExPropertyForIB(iMsg, "size", m_sSession));
            // A missing key returns null and leaves an error for this method that names the key.
            Assert.Contains("size", m_oPortal.GetError(m_sSession, "GetMsgTypeExPropertyForIB"));
            Assert.True(m_oPortal.ModifyMsgSchemaForIB(iMsg, "<b/>", m_sSession));
            Assert.Equal("<b/>", m_oPortal.GetMsgSchemaForIBByAppTagID(iTag, m_sSession));
            // Fixed at 1 rather than read back, because AppendInterface returns only the tag and
            // message type ids.
            int iType = 1;
            Assert.True(m_oPortal.ModifyMsgTypeForIB(false, iMsg, "Order", "", "<c/>", "owner=ops", "", 0, iType, 0, m_sSession));
            Assert.Equal("ops", m_oPortal.GetMsgTypeExPropertyForIB(iMsg, "owner", m_sSession));
            Assert.True(m_oPortal.ModifyAppTagForIB(false, iTag, "Out", "", "p=1", "", iType, m_sSession));
            Assert.Equal("p=1", Cell(m_oPortal.GetAppTagsForMsgTypeForIB(iMsg, m_sSession), "ExtendProperties"));
            Assert.True(m_oPortal.ModifyAppTypeForIB(iType, "Sales", "", "q=1", "", 1, m_sSession));
            // The plain ModifyAppType takes no extended properties, and the following assertion
            // shows that the "q=1" set just before survives it.
            Assert.True(m_oPortal.ModifyAppType(iType, "Sales", "", "", 1, m_sSession));
            Assert.Equal("q=1", Cell(m_oPortal.GetAppTypesForIB(1, m_sSession), "ExtendProperties"));
        }

        [Fact]
        public void IBChannelsAreSwitchedOnAndOff()
        {
            Assert.True(m_oPortal.AppendMsgChannelForIB("C1", "Orders", 1, 2, 3, 4, 5, 6, 7, 8, false, false, 0, "", "", "", "", "e=1", "", m_sSession));
            // After disabling, the channel's Enabled column reads "0".
            Assert.True(m_oPortal.EnabledMsgChannelForIB("C1", false, m_sSession));
            Assert.Equal("0", Cell(m_oPortal.GetMsgChannelForIB("C1", m_sSession), "Enabled"));
            Assert.True(m_oPortal.ModifyMsgChannelForIB("C1", "Orders", 1, 2, 3, 4, 5, 6, 7, 9, false, false, 0, "", "", "", "", "e=2", "", m_sSession));
            Assert.Equal("e=2", Cell(m_oPortal.GetMsgChannelsForIB(m_sSession), "ExtendProperties"));
            // Enabling a channel that was never appended returns false.
            Assert.False(m_oPortal.EnabledMsgChannelForIB("C2", true, m_sSession));
            Assert.True(m_oPortal.AppendExceptionChannelForIB("X1", "Errors", 1, 2, 3, 4, "E1", "", m_sSession));
            Assert.True(m_oPortal.ModifyExceptionChannelForIB("X1", "Faults", 1, 2, 3, 4, "E1", "", m_sSession));
            Assert.True(m_oPortal.EnabledExceptionChannelForIB("X1", false, m_sSession));
            Assert.Equal("0", Cell(m_oPortal.GetExceptionChannelsForIB(m_sSession), "Enabled"));
            Assert.True(m_oPortal.DeleteExceptionChannelForIB("X1", m_sSession) && m_oPortal.DeleteMsgChannelForIB("C1", m_sSession));
        }

        [Fact]
        public void NamesResolveForSubscriptionSchemaAndUnregistration()
        {
            int iOrigin, iTarget;
            AppendInterface("CRM", out iTarget);
            AppendInterface("ERP", out iOrigin);
            // The subscription is given only names; the next two assertions show that they resolve
            // to the message type ids of the ERP origin and the CRM target.
            Assert.Equal("S1", m_oPortal.SubscibeByNewConsumer("S1", "", "ERP", "Sales", "Out", "Order", "CRM", "Sales", "Out", "Order", "", "", m_sSession));
            Assert.Equal(iTarget.ToString(), Cell(m_oPortal.GetMsgChannelForIB("S1", m_sSession), "TargetMsgType"));
            Assert.Equal(iOrigin.ToString(), Cell(m_oPortal.GetMsgChannelForIB("S1", m_sSession), "OriginMsgType"));
            // SAP was never appended, so name resolution fails, null is returned and an error is
            // recorded.
            Assert.Null(m_oPortal.SubscibeByNewConsumer("S2", "", "ERP", "Sales", "Out", "Order", "SAP", "Sales", "Out", "Order", "", "", m_sSession));
            Assert.NotEqual("", m_oPortal.GetError(m_sSession, "SubscibeByNewConsumer"));
            Assert.Equal("<a x='1'/>", m_oPortal.GetMsgSchemaByMsgEntity("CRM", "Sales", "Order", m_sSession));
            Assert.True(m_oPortal.UnRegMsgType("ERP", "Sales", "Order", "Out", m_sSession));
            Assert.Null(m_oPortal.GetMsgSchema(iOrigin, m_sSession));
            // A second unregistration of the same names finds nothing and returns false.
            Assert.False(m_oPortal.UnRegMsgType("ERP", "Sales", "Order", "Out", m_sSession));
            int iIn = m_oPortal.AppendAppTagForIB(false, "In", "", "", 1, "", m_sSession);
            // Ties the CRM message type to a second tag, In, as well as Out.
            Assert.True(m_oPortal.AppendMsgTypeAndAppTagRelation(iIn, iTarget, m_sSession));
            Assert.True(m_oPortal.UnRegMsgType("CRM", "Sales", "Order", "Out", m_sSession));
            // After Out is unregistered, the CRM message type still lists the In tag.
            Assert.Equal("In", Cell(m_oPortal.GetAppTagsForMsgType(iTarget, m_sSession), "AppTag"));
        }

        [Fact]
        public void PublishedMessagesAndInvalidChannelsAreCleaned()
        {
            int iMsg, iTag = AppendInterface("ERP", out iMsg);
            Assert.True(m_oPortal.AppendMsgChannelForIB("C1", "", 1, 1, iTag, iMsg, 1, 1, iTag, iMsg, false, false, 0, "", "", "", "", "", "", m_sSession));
            // Differs from C1 only by the message type id 99, which no append created.
            Assert.True(m_oPortal.AppendMsgChannelForIB("C2", "", 1, 1, iTag, 99, 1, 1, iTag, iMsg, false, false, 0, "", "", "", "", "", "", m_sSession));
            // Rows go in by raw SQL; M3 points at channel C9, which does not exist.
            Assert.True(m_oPortal.ExecuteNonQuery("INSERT INTO PubMsg VALUES('M1','C1','<o/>','New'),('M2','C1','','New'),('M3','C9','','New')", m_sSession));
            Assert.Equal("<o/>", m_oPortal.GetPubMsgContent("M1", m_sSession));
            Assert.True(m_oPortal.TerminateMessagePublish("M2", m_sSession));
            // M4 was never inserted, so termination reports false.
            Assert.False(m_oPortal.TerminateMessagePublish("M4", m_sSession));
            Assert.True(m_oPortal.CleanInvalidMessages(m_sSession));
            // Only M1 is left, so cleaning removed the terminated M2 and the orphaned M3.
            Assert.Equal("M1", Cell(m_oPortal.GetData("SELECT group_concat(MsgID) AS IDs FROM PubMsg", m_sSession), "IDs"));
            Assert.True(m_oPortal.CleanInvalidChannels(m_sSession));
            // C1 survives and C2, with its unknown message type, is gone.
            Assert.Equal("C1", Cell(m_oPortal.GetData("SELECT group_concat(MsgChannelID) AS IDs FROM MsgChannel", m_sSession), "IDs"));
        }

        [Fact]
        public void DeleteMsgTypeForWFTakesTheTagsMsgTypesWithFilters()
        {
            int iMsg, iKept, iTag = AppendInterface("ERP", out iMsg);
            AppendInterface("CRM", out iKept);
            // Takes the ERP tag id; the message types related to that tag are removed along with
            // their filters.
            Assert.True(m_oPortal.DeleteMsgTypeForWF(iTag, m_sSession));
            Assert.Null(m_oPortal.GetMsgSchema(iMsg, m_sSession));
            Assert.Equal(0, Count(m_oPortal.GetMsgTypesForAppTagForIB(iTag, m_sSession)));
            Assert.Equal(1, Count(m_oPortal.GetMsgFilterWithMsgTypeIDForIB(iKept, m_sSession)));
            // One filter row remains, the one from the CRM interface, so filters of other tags are
            // untouched.
            Assert.Equal(1, Count(m_oPortal.GetData("SELECT * FROM MsgFilter", m_sSession)));
        }

        [Fact]
        public void ScriptsCreateWhatIsMissingByNamesOnce()
        {
            int iMsg, iTag = AppendInterface("ERP", out iMsg);
            AppTypeLayer oLayers = new AppTypeLayer();
            oLayers.AppType = "Sales";
            oLayers.ChildAppType = new AppTypeLayer();
            oLayers.ChildAppType.AppType = "Orders";
            // The friendly name holds a quote to check that values are escaped in the script; the
            // layers nest Orders under Sales.
            string sScript = m_oPortal.CreateMsgTypeSQL(true, "Cat", "ERP", "E'RP", oLayers, "Order", "", iMsg, m_sSession)
                + m_oPortal.CreateAppTagInterfaceSQL(false, false, "ERP", "E'RP", oLayers, "Out", "", "", iTag, "", m_sSession);
            // A separate server on port 8085 with a fresh config gives a store that has none of
            // the rows above.
            IMOMIntegrationPortal oOther = Program.CreateServer(NewConfigFile(8085));
            string sSession = oOther.Login();
            // The same script runs twice, so it must create only the rows that are missing.
            Assert.True(oOther.ExecuteNonQuery(sScript, sSession) && oOther.ExecuteNonQuery(sScript, sSession));
            // Each count stays at 1 after two runs, except AppType, which holds 2 for the two
            // layers Sales and Orders; the quoted friendly name comes back intact.
            Assert.Equal("1 1 2 1 1 1 E'RP", Cell(oOther.GetData("SELECT (SELECT count(*) FROM AppSystem)||' '||(SELECT count(*) FROM IBEntity)"
                + "||' '||(SELECT count(*) FROM AppType)||' '||(SELECT count(*) FROM MsgType)||' '||(SELECT count(*) FROM AppTag)"
                + "||' '||(SELECT count(*) FROM MsgTypeAppTag)||' '||(SELECT FriendName FROM IBEntity) AS Counts", sSession), "Counts"));
            // The new store's message type, id 1, carries the extended properties copied from the
            // source message type.
            Assert.Equal("owner=sales; version=2", oOther.GetMsgTypeExPropertiesForIB(1, sSession));
            // The schema is found through the innermost layer name, Orders, not the outer Sales.
            Assert.Equal("<a x='1'/>", oOther.GetMsgSchemaByMsgEntity("ERP", "Orders", "Order", sSession));
        }
    }
}
