/*
 * Exercises the portal's base-setting tables through create, modify, read and delete round trips,
 * each on the fresh portal and session that PortalTestBase provides. Each test builds rows in
 * dependency order and reads them back as DataSets through the Count and Cell helpers. It then
 * deletes children before parents, because deleting a parent that still has children is expected
 * to fail, with a FOREIGN KEY message kept for GetError under the member's name. Append calls
 * return either a new integer ID, used to link later calls, or a success flag for rows keyed by
 * name.
 */
using Xunit;

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal
{
    public class BaseSettingTests : PortalTestBase
    {
        [Fact]
        public void AppTypesNestInTheirAppSystem()
        {
            int iSys = m_oPortal.AppendAppSystem("Sys", "", "", m_sSession);
            Assert.True(m_oPortal.ModifyAppSystem(iSys, "ERP", "", "", m_sSession));
            Assert.Equal("ERP", Cell(m_oPortal.GetAppSystems(m_sSession), "AppSys"));
            int iTop = m_oPortal.AppendAppType("Top", "", "", iSys, m_sSession);
            int iSub = m_oPortal.AppendSubAppType("Sub", "", "", iSys, iTop, m_sSession);
            Assert.True(m_oPortal.ModifyAppType(iSub, "Sub2", "", "", iSys, m_sSession));
            Assert.Equal(1, Count(m_oPortal.GetSubAppTypes(iTop, iSys, m_sSession)));
            Assert.Equal("Sub2", Cell(m_oPortal.GetSubAppTypes(iTop, iSys, m_sSession), "AppType"));
            // Fails because the two app types still reference this system, and the error text is
            // then kept for this session under the name DeleteAppSystem.
            Assert.False(m_oPortal.DeleteAppSystem(iSys, m_sSession));
            Assert.Contains("FOREIGN KEY", m_oPortal.GetError(m_sSession, "DeleteAppSystem"));
            // Deleting the sub type first leaves nothing referencing the top type, and && skips
            // the second delete if the first one fails; only after both can the system go.
            Assert.True(m_oPortal.DeleteAppType(iSub, m_sSession) && m_oPortal.DeleteAppType(iTop, m_sSession));
            Assert.True(m_oPortal.DeleteAppSystem(iSys, m_sSession));
        }

        [Fact]
        public void MsgTypesKeepSchemaCategoryAndFilter()
        {
            // The app system is created inline only to give the app type a parent, so its ID is
            // not kept.
            int iType = m_oPortal.AppendAppType("Sales", "", "", m_oPortal.AppendAppSystem("ERP", "", "", m_sSession), m_sSession);
            int iFilter = m_oPortal.AppendMsgFilter("F", "run", "design", "", m_sSession);
            Assert.True(m_oPortal.ModifyMsgFilter(iFilter, "F2", "run", "design", "", m_sSession));
            int iCategory = m_oPortal.AppendMsgTypeCategories("Cat", "", m_sSession);
            Assert.True(m_oPortal.ModifyMsgTypeCategories(iCategory, "Cat2", "", m_sSession));
            Assert.Equal("Cat2", Cell(m_oPortal.GetMsgTypeCategories(m_sSession), "Name"));
            // AppendMsgType takes the type, category and filter IDs in that order, while
            // ModifyMsgType below takes filter, type and category; swapping them would link the
            // wrong rows.
            int iMsg = m_oPortal.AppendMsgType("Order", "", "<a/>", iType, iCategory, iFilter, "", m_sSession);
            Assert.Equal("<a/>", m_oPortal.GetMsgSchema(iMsg, m_sSession));
            // Replaces the schema with <b/> while passing the same three links, which the category
            // check below confirms.
            Assert.True(m_oPortal.ModifyMsgType(iMsg, "Order", "", "<b/>", "", iFilter, iType, iCategory, m_sSession));
            Assert.Equal(iCategory.ToString(), Cell(m_oPortal.GetMsgTypes(iType, m_sSession), "MsgTypeCategoryID"));
            Assert.Equal("F2", Cell(m_oPortal.GetMsgFilterWithMsgTypeID(iMsg, m_sSession), "FilterName"));
            // Removes only the link between the message type and the filter; the filter row itself
            // stays until DeleteMsgFilter succeeds below.
            Assert.True(m_oPortal.DeleteMsgFilterForMsgType(iMsg, iFilter, m_sSession));
            Assert.Equal(0, Count(m_oPortal.GetMsgFilterWithMsgTypeID(iMsg, m_sSession)));
            Assert.True(m_oPortal.DeleteMsgFilter(iFilter, m_sSession) && m_oPortal.DeleteMsgType(iMsg, m_sSession));
            Assert.True(m_oPortal.DeleteMsgTypeCategories(iCategory, m_sSession));
            // Once the row is gone, GetMsgSchema returns null instead of throwing and records No
            // row found as its error.
            Assert.Null(m_oPortal.GetMsgSchema(iMsg, m_sSession));
            Assert.Equal("No row found", m_oPortal.GetError(m_sSession, "GetMsgSchema"));
        }

        [Fact]
        public void AppTagsRelateToMsgTypes()
        {
            int iSys = m_oPortal.AppendAppSystem("ERP", "", "", m_sSession);
            int iType = m_oPortal.AppendAppType("Sales", "", "", iSys, m_sSession);
            // Zero is passed for both category and filter, so a message type is expected to be
            // accepted without either link.
            int iMsg = m_oPortal.AppendMsgType("Order", "", "<a/>", iType, 0, 0, "", m_sSession);
            int iTag = m_oPortal.AppendAppTag("Out", "", iType, "", m_sSession);
            Assert.True(m_oPortal.ModifyAppTag(iTag, "Out", "Outbox", "", iType, m_sSession));
            // GetAppTagName returns the second text argument given to ModifyAppTag, here Outbox,
            // while the AppTag column read below still holds Out.
            Assert.Equal("Outbox", m_oPortal.GetAppTagName(iTag, m_sSession));
            Assert.True(m_oPortal.AppendMsgTypeAndAppTagRelation(iTag, iMsg, m_sSession));
            // A second identical relation is refused, so each pair of tag and message type can be
            // linked only once.
            Assert.False(m_oPortal.AppendMsgTypeAndAppTagRelation(iTag, iMsg, m_sSession));
            Assert.Equal("Order", Cell(m_oPortal.GetMsgTypesForAppTag(iTag, m_sSession), "MsgType"));
            Assert.Equal("Out", Cell(m_oPortal.GetAppTagsForMsgType(iMsg, m_sSession), "AppTag"));
            // The message type's schema is reached from the tag through the relation made above.
            Assert.Equal("<a/>", Cell(m_oPortal.GetMsgTypeForMOMService(iTag, m_sSession), "Schema"));
            Assert.True(m_oPortal.DeleteMsgTypeAndAppTagRelation(iTag, iMsg, m_sSession));
            Assert.Equal(0, Count(m_oPortal.GetMsgTypesForAppTag(iTag, m_sSession)));
            Assert.True(m_oPortal.DeleteAppTag(iTag, m_sSession));
        }

        [Fact]
        public void ChannelProcessorsAndProtocols()
        {
            int iProcessorType = m_oPortal.AppendChannelProcessorType("Map", "", m_sSession);
            Assert.True(m_oPortal.ModifyChannelProcessorType(iProcessorType, "Transform", "", m_sSession));
            Assert.Equal("Transform", Cell(m_oPortal.GetChannelProcessorTypes(m_sSession), "ProcessorTypeName"));
            // Channel processors are keyed by name: appending P1 again returns false, and modify,
            // get and delete all address the row by that name.
            Assert.True(m_oPortal.AppendChannelProcessor("P1", "Xslt", iProcessorType, "run", "design", "", "", m_sSession));
            Assert.False(m_oPortal.AppendChannelProcessor("P1", "Xslt", iProcessorType, "run", "design", "", "", m_sSession));
            Assert.True(m_oPortal.ModifyChannelProcessor("P1", "Xslt2", "run", "design", "", "", m_sSession));
            Assert.Equal("Xslt2", Cell(m_oPortal.GetChannelProcessor("P1", m_sSession), "ProcessorName"));
            Assert.Equal(1, Count(m_oPortal.GetChannelProcessors(iProcessorType, m_sSession)));
            // The processor type cannot be deleted while P1 still refers to it.
            Assert.False(m_oPortal.DeleteChannelProcessorType(iProcessorType, m_sSession));
            Assert.True(m_oPortal.DeleteChannelProcessor("P1", m_sSession));
            Assert.True(m_oPortal.DeleteChannelProcessorType(iProcessorType, m_sSession));
            int iProtocol = m_oPortal.AppendProtocol("HTTP", "", "run", "design", "", m_sSession);
            Assert.True(m_oPortal.ModifyProtocol(iProtocol, "HTTPS", "", "run", "design", "", m_sSession));
            Assert.Equal("HTTPS", Cell(m_oPortal.GetProtocols(m_sSession), "ProtocolID"));
            Assert.True(m_oPortal.DeleteProtocol(iProtocol, m_sSession));
        }

        [Fact]
        public void EndPointsAndChannelTemplates()
        {
            // End points are keyed by name; the integer 2 given to E2 is what the AppTagID=2
            // filter below matches.
            Assert.True(m_oPortal.AppendAppEndPoint("E1", 1, "http://a", "", "HTTP", "", m_sSession));
            Assert.True(m_oPortal.AppendAppEndPoint("E2", 2, "http://b", "", "HTTP", "", m_sSession));
            Assert.True(m_oPortal.ModifyAppEndPoint("E2", 2, "http://c", "", "HTTP", "", m_sSession));
            // An empty filter string returns every end point, here E1 and E2.
            Assert.Equal(2, Count(m_oPortal.GetAppEndPoints("", m_sSession)));
            Assert.Equal("http://c", Cell(m_oPortal.GetAppEndPoints("AppTagID=2", m_sSession), "AppAddress"));
            Assert.True(m_oPortal.DeleteAppEndPoint("E1", m_sSession));
            // Modify changes only the eighth integer, from 8 to 9, which is then read back as
            // TargetMsgType; the true flag reads back as the text 1 in IsSubscription.
            Assert.True(m_oPortal.AppendMsgChannelTemplate("T1", "Orders", 1, 2, 3, 4, 5, 6, 7, 8, true, false, 0, ""
                , "P1", "E2", "", "", m_sSession));
            Assert.True(m_oPortal.ModifyMsgChannelTemplate("T1", "Orders", 1, 2, 3, 4, 5, 6, 7, 9, true, false, 0, ""
                , "P1", "E2", "", "", m_sSession));
            Assert.Equal("9", Cell(m_oPortal.GetMsgChannelTemplate("T1", m_sSession), "TargetMsgType"));
            Assert.Equal("1", Cell(m_oPortal.GetMsgChannelTemplates(m_sSession), "IsSubscription"));
            Assert.True(m_oPortal.DeleteMsgChannelTemplate("T1", m_sSession));
            // Exception channel templates are keyed by name as well, and modify changes only the
            // channel name, from Errors to Faults.
            Assert.True(m_oPortal.AppendExceptionChannelTemplate("X1", "Errors", 1, 2, 3, 4, "E2", "", m_sSession));
            Assert.True(m_oPortal.ModifyExceptionChannelTemplate("X1", "Faults", 1, 2, 3, 4, "E2", "", m_sSession));
            Assert.Equal("Faults", Cell(m_oPortal.GetExceptionChannelTemplates(m_sSession), "ChannelName"));
            Assert.True(m_oPortal.DeleteExceptionChannelTemplate("X1", m_sSession));
        }
    }
}
