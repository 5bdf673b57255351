/*
 * The portal's server object: keeps the settings in one SQLite database and serves
 * IMOMIntegrationPortal over remoting. Every member checks its session first; a member that fails
 * returns false, -1 or null and keeps the message for GetError under its own name.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Mono.Data.Sqlite;

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal
{
    /// <summary>
    /// Its state is the config file path, one SQLite connection shared by all sessions, and the
    /// session table. Most members are thin wrappers that build SQL and pass it through Get,
    /// GetValue, Execute, Insert, Update or Delete down to Run.
    /// </summary>
    public class MOMIntegrationPortalServer : MarshalByRefObject, IMOMIntegrationPortal
    {
        /// <summary>
        /// Each list is shared by the Insert and the Update of a table, so every caller's arguments
        /// must follow this order exactly. MsgChannelID is left out so that Update can use it as
        /// the key and Insert can prepend it. SubscibeByNewConsumer also fills these 16 columns by
        /// position.
        /// </summary>
        private const string ChannelColumns = "ChannelName,OriginAppSys,OriginAppType,OriginAppTag,OriginMsgType"
            + ",TargetAppSys,TargetAppType,TargetAppTag,TargetMsgType,IsSubscription,IsResponse,MsgFilterID"
            + ",FilterExpression,ChannelProcessors,EndPointID,ResponseChannelID";
        /// <summary>
        /// Like ChannelColumns, this leaves out the key ChannelID, which the Append members prepend
        /// and the Modify members match on.
        /// </summary>
        private const string ExceptionChannelColumns = "ChannelName,OriginAppSys,OriginAppType,OriginAppTag,OriginMsgType,EndPointID,Des";
        private const string FilterColumns = "FilterName,RuntimeInvokingInfo,DesigntimeInvokingInfo,Des";
        /// <summary>
        /// ProtocolID is an ordinary column here; Protocol rows are keyed by ID.
        /// </summary>
        private const string ProtocolColumns = "ProtocolID,FriendName,PARTInvokingInfo,PADTInvokingInfo,Des";
        /// <summary>
        /// EndPointID is left out for the same reason as MsgChannelID in ChannelColumns.
        /// </summary>
        private const string EndPointColumns = "AppTagID,AppAddress,ProtocolParams,ProtocolID,Des";

        /// <summary>
        /// The app system, app type, app tag and msg type IDs that an entity tag, app type, app tag
        /// and msg type name.
        /// </summary>
        private const string IDsByNames = "SELECT e.AppSysID,t.AppTypeID,g.AppTagID,m.MsgTypeID FROM IBEntity e"
            + " JOIN AppType t ON t.AppSysID=e.AppSysID JOIN AppTag g ON g.AppTypeID=t.AppTypeID"
            + " JOIN MsgType m ON m.AppTypeID=t.AppTypeID WHERE e.EntityTag=? AND t.AppType=? AND g.AppTag=? AND m.MsgType=?";

        /// <summary>
        /// Read and overwritten whole by GetMOMSrvConfiguration and UpdataMOMSrvConfiguration; it
        /// is separate from the database.
        /// </summary>
        private string m_sConfigFile;
        /// <summary>
        /// Shared by all sessions; Run locks on it, so only one command uses it at a time.
        /// </summary>
        private SqliteConnection m_oConnection;
        /// <summary>
        /// Maps a session ID from Login to that session's error table, which maps a member name to
        /// its last message. Both levels are synchronized because remoting calls can arrive on
        /// several threads at once.
        /// </summary>
        private Hashtable m_oSessions = Hashtable.Synchronized(new Hashtable());

        public MOMIntegrationPortalServer(string sConfigFile, SqliteConnection oConnection)
        {
            m_sConfigFile = sConfigFile;
            m_oConnection = oConnection;
        }

        /// <summary>
        /// A null lease keeps the remoted object alive as long as the process, so clients are not
        /// cut off when a default lease runs out.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Returns the errors of the session; an unknown session throws.
        /// </summary>
        private Hashtable Errors(string sSessionID)
        {
            // Appending "" turns a null ID into a string, because Hashtable rejects a null key;
            // that string is then reported as an unknown session.
            Hashtable oErrors = (Hashtable)m_oSessions[sSessionID + ""];
            // The exception goes to the caller instead of being stored, since there is no session
            // to store it in. Members that check the session therefore throw here rather than
            // return false, -1 or null.
            if (oErrors == null)
                throw new ApplicationException("Unknown session: " + sSessionID);
            return oErrors;
        }

        /// <summary>
        /// Records sMessage for the session under the name of the member that was called from
        /// outside: the outermost frame of this class on the stack.
        /// </summary>
        private void SetError(string sSessionID, string sMessage)
        {
            string sKey = null;
            // GetFrames lists the innermost frame first, so the last frame of this class seen is
            // the outermost. E.g. AppendAppType calls AppendSubAppTypeForIB, Insert, GetValue, Get
            // and Run; a failure there is stored under "AppendAppType", the name a client passes
            // to GetError.
            foreach (StackFrame oFrame in new StackTrace().GetFrames())
                if (oFrame.GetMethod().DeclaringType == typeof(MOMIntegrationPortalServer))
                    sKey = oFrame.GetMethod().Name;
            // A message stays until the same member fails again or the session logs out; a later
            // success does not clear it.
            Errors(sSessionID)[sKey] = sMessage;
        }

        /// <summary>
        /// Checks the session, runs sSql with oArgs bound to its ? parameters in order, fills oData
        /// with its rows when given and returns the number of rows it changed; -1 when it fails.
        /// </summary>
        private int Run(string sSessionID, DataSet oData, string sSql, params object[] oArgs)
        {
            // Checked outside the try, so that an unknown session throws to the caller instead of
            // becoming -1.
            Errors(sSessionID);
            try
            {
                lock (m_oConnection)
                {
                    SqliteCommand oCommand = new SqliteCommand(sSql, m_oConnection);
                    foreach (object oArg in oArgs)
                        oCommand.Parameters.Add(new SqliteParameter(null, oArg));
                    // Without a DataSet, the count of changed rows is returned. A statement that
                    // matches nothing returns 0, which Execute treats as a failure but Run's other
                    // callers do not.
                    if (oData == null)
                        return oCommand.ExecuteNonQuery();
                    // Fill adds a table for the result rows; 0 is returned because only a negative
                    // value means failure to Get.
                    new SqliteDataAdapter(oCommand).Fill(oData);
                    return 0;
                }
            }
            catch (Exception e)
            {
                // The message goes under the outermost member's name, and -1 tells every helper
                // above that the call failed.
                SetError(sSessionID, e.Message);
                return -1;
            }
        }

        private DataSet Get(string sSessionID, string sSql, params object[] oArgs)
        {
            DataSet oData = new DataSet();
            // Null on failure, else the filled DataSet, whose first table holds the rows even when
            // there are none.
            return Run(sSessionID, oData, sSql, oArgs) < 0 ? null : oData;
        }

        /// <summary>
        /// Returns the first value of the first row ("" for NULL), or null when there is no row.
        /// </summary>
        private string GetValue(string sSessionID, string sSql, params object[] oArgs)
        {
            DataSet oData = Get(sSessionID, sSql, oArgs);
            if (oData != null && oData.Tables[0].Rows.Count > 0)
                return oData.Tables[0].Rows[0][0].ToString();
            // Finding no row is a failure too: it is recorded and null is returned, the same
            // result as an SQL error.
            if (oData != null)
                SetError(sSessionID, "No row found");
            return null;
        }

        /// <summary>
        /// Runs sSql and tells whether it changed a row; changing none is a failure.
        /// </summary>
        private bool Execute(string sSessionID, string sSql, params object[] oArgs)
        {
            int iRows = Run(sSessionID, null, sSql, oArgs);
            // Only the zero case is recorded here, because a -1 from Run has already stored its
            // message. E.g. deleting an ID that is not there returns false, and GetError gives "No
            // row matched".
            if (iRows == 0)
                SetError(sSessionID, "No row matched");
            return iRows > 0;
        }

        /// <summary>
        /// Appends a row of oArgs in the order of sColumns to sTable and returns its row ID, or -1.
        /// </summary>
        private int Insert(string sSessionID, string sTable, string sColumns, params object[] oArgs)
        {
            // The regex turns each column name into a ?, e.g. "AppSys,FriendName,Des" gives
            // "?,?,?". The trailing SELECT supplies the row that GetValue reads, the new rowid,
            // which is returned even for tables whose key is a string given by the caller.
            string sID = GetValue(sSessionID, "INSERT INTO " + sTable + "(" + sColumns + ") VALUES("
                + Regex.Replace(sColumns, "[^,]+", "?") + ");SELECT last_insert_rowid()", oArgs);
            return sID == null ? -1 : int.Parse(sID);
        }

        /// <summary>
        /// Sets sColumns of the sTable row whose sKeyColumn is oArgs[0] to the rest of oArgs.
        /// </summary>
        private bool Update(string sSessionID, string sTable, string sKeyColumn, string sColumns, params object[] oArgs)
        {
            // Moves the key from the front to the end, to match the ? after WHERE. E.g. Update(s,
            // "AppSystem", "AppSysID", "AppSys,FriendName,Des", 7, "a", "b", "c") runs "UPDATE
            // AppSystem SET AppSys=?,FriendName=?,Des=? WHERE AppSysID=?" with "a", "b", "c", 7;
            // the regex appends "=?" to each name.
            ArrayList oValues = new ArrayList(oArgs);
            oValues.Add(oArgs[0]);
            oValues.RemoveAt(0);
            return Execute(sSessionID, "UPDATE " + sTable + " SET " + Regex.Replace(sColumns, "[^,]+", "$0=?")
                + " WHERE " + sKeyColumn + "=?", oValues.ToArray());
        }

        private bool Delete(string sSessionID, string sTable, string sKeyColumn, object oKey)
        {
            // Fails with "No row matched" when no row has the key.
            return Execute(sSessionID, "DELETE FROM " + sTable + " WHERE " + sKeyColumn + "=?", oKey);
        }

        /// <summary>
        /// Makes an SQL literal for the generated scripts, which carry no parameters. Quotes inside
        /// are doubled, e.g. it's gives 'it''s', and null or DBNull gives NULL.
        /// </summary>
        private static string Quote(object oValue)
        {
            return oValue == null || oValue is DBNull ? "NULL" : "'" + oValue.ToString().Replace("'", "''") + "'";
        }

        /// <summary>
        /// Appends to oScript the INSERT of a row into sTable unless a row whose sKeyColumns hold
        /// sKeyValues is there, and returns the SQL expression of that row's sIDColumn.
        /// </summary>
        private static string Ensure(StringBuilder oScript, string sTable, string sIDColumn, string sKeyColumns
            , string sKeyValues, string sColumns, string sValues)
        {
            // The row-value test (columns)=(values) matches one key column or several in the same
            // way. The returned subquery lets later statements find the ID at run time on the
            // database that runs the script. sColumns and sValues are empty or start with a comma,
            // because they follow the key list.
            string sID = string.Format("(SELECT {0} FROM {1} WHERE ({2})=({3}))", sIDColumn, sTable, sKeyColumns, sKeyValues);
            // Inserts only when the lookup finds nothing. E.g. table MsgTypeCategory with key Name
            // = 'X' and no extra columns gives "INSERT INTO MsgTypeCategory(Name) SELECT 'X' WHERE
            // (SELECT MsgTypeCategoryID FROM MsgTypeCategory WHERE (Name)=('X')) IS NULL;".
            oScript.AppendFormat("INSERT INTO {0}({1}{2}) SELECT {3}{4} WHERE {5} IS NULL;\n"
                , sTable, sKeyColumns, sColumns, sKeyValues, sValues, sID);
            return sID;
        }

        /// <summary>
        /// Appends to oScript what creates the entity, its app system and the app type chain by
        /// names, and returns the SQL expression of the lowest app type's ID.
        /// </summary>
        private static string EnsureAppTypes(StringBuilder oScript, string entityTag, string entityName, AppTypeLayer appTypeTopLayer)
        {
            string sNames = Quote(entityTag) + "," + Quote(entityName);
            // The app system takes the entity's tag as AppSys and its name as FriendName, and is
            // added only when no entity has that tag.
            oScript.AppendFormat("INSERT INTO AppSystem(AppSys,FriendName) SELECT {0} WHERE (SELECT 1 FROM IBEntity WHERE EntityTag={1}) IS NULL;\n"
                , sNames, Quote(entityTag));
            // The entity's AppSysID is last_insert_rowid(), the app system just added. This INSERT
            // runs under the same condition as the one before, so either both run or neither does.
            string sAppSys = Ensure(oScript, "IBEntity", "AppSysID", "EntityTag", Quote(entityTag), ",FriendName,AppSysID"
                , "," + Quote(entityName) + ",last_insert_rowid()");
            // The top layer gets ParentID 0, and each later layer's key holds its parent's ID
            // expression, so the subqueries nest. E.g. for layers A then B, B is ensured with
            // ParentID (SELECT AppTypeID FROM AppType WHERE (AppType,AppSysID,ParentID)=('A',<app
            // system>,0)). With no layers, "0" is returned.
            string sAppType = "0";
            for (AppTypeLayer oLayer = appTypeTopLayer; oLayer != null; oLayer = oLayer.ChildAppType)
                sAppType = Ensure(oScript, "AppType", "AppTypeID", "AppType,AppSysID,ParentID"
                    , Quote(oLayer.AppType) + "," + sAppSys + "," + sAppType, ",FriendName", "," + Quote(oLayer.AppTypeName));
            return sAppType;
        }

        public string GetMOMSrvConfiguration(string sSessionID)
        {
            // Only the session is checked; a file that cannot be read throws to the caller rather
            // than going to GetError.
            Errors(sSessionID);
            return File.ReadAllText(m_sConfigFile);
        }

        public bool UpdataMOMSrvConfiguration(string sXmlConfig, string sSessionID)
        {
            Errors(sSessionID);
            try
            {
                // Parsing only checks that the text is well-formed XML; the parsed document is
                // discarded and the text is written unchanged.
                new XmlDocument().LoadXml(sXmlConfig);
            }
            catch (Exception e)
            {
                SetError(sSessionID, e.Message);
                return false;
            }
            // Write failures are not caught, so they reach the caller as exceptions.
            File.WriteAllText(m_sConfigFile, sXmlConfig);
            return true;
        }

        public string GetError(string sSessionID, string sKey)
        {
            // A null key becomes "", and a key with no message gives "", so "" means no recorded
            // failure.
            return Errors(sSessionID)[sKey + ""] as string ?? "";
        }

        public string Login()
        {
            // Each session starts with an empty error table of its own.
            string sSessionID = Guid.NewGuid().ToString();
            m_oSessions[sSessionID] = Hashtable.Synchronized(new Hashtable());
            return sSessionID;
        }

        public void Logout(string sSessionID)
        {
            // Removing an unknown ID changes nothing; a null ID becomes "" as in Errors.
            m_oSessions.Remove(sSessionID + "");
        }

        public DataSet GetAppSystems(string sSessionID)
        {
            return Get(sSessionID, "SELECT * FROM AppSystem");
        }

        public bool ModifyAppSystem(int iAppSysID, string sAppSys, string sFriendName, string sDes, string sSessionID)
        {
            // The arguments after the key follow the column list: AppSys, FriendName, Des.
            return Update(sSessionID, "AppSystem", "AppSysID", "AppSys,FriendName,Des", iAppSysID, sAppSys, sFriendName, sDes);
        }

        public bool DeleteAppSystem(int iAppSysID, string sSessionID)
        {
            return Delete(sSessionID, "AppSystem", "AppSysID", iAppSysID);
        }

        public int AppendAppSystem(string sAppSys, string sFriendName, string sDes, string sSessionID)
        {
            // Returns the new row's ID, or -1 after recording the error.
            return Insert(sSessionID, "AppSystem", "AppSys,FriendName,Des", sAppSys, sFriendName, sDes);
        }

        public DataSet GetAppTypes(int iAppSysID, string sSessionID)
        {
            return Get(sSessionID, "SELECT * FROM AppType WHERE AppSysID=?", iAppSysID);
        }

        public DataSet GetSubAppTypes(int iParentID, int iAppSysID, string sSessionID)
        {
            // ParentID 0 lists the top-level app types of the system, since appends without a
            // parent store 0.
            return Get(sSessionID, "SELECT * FROM AppType WHERE ParentID=? AND AppSysID=?", iParentID, iAppSysID);
        }

        public bool ModifyAppType(int iAppTypeID, string sAppType, string sFriendName, string sDes
            , int iAppSysID, string sSessionID)
        {
            return Update(sSessionID, "AppType", "AppTypeID", "AppType,FriendName,Des,AppSysID", iAppTypeID, sAppType, sFriendName, sDes, iAppSysID);
        }

        public bool DeleteAppType(int iAppTypeID, string sSessionID)
        {
            return Delete(sSessionID, "AppType", "AppTypeID", iAppTypeID);
        }

        public int AppendAppType(string sAppType, string sFriendName, string sDes, int iAppSysID, string sSessionID)
        {
            // The same insert as a sub app type, with ParentID 0 and no extended properties.
            return AppendSubAppTypeForIB(sAppType, sFriendName, null, sDes, iAppSysID, 0, sSessionID);
        }

        public int AppendSubAppType(string sAppType, string sFriendName, string sDes, int iAppSysID
            , int iParentID, string sSessionID)
        {
            return AppendSubAppTypeForIB(sAppType, sFriendName, null, sDes, iAppSysID, iParentID, sSessionID);
        }

        public DataSet GetMsgFilters(string sSessionID)
        {
            return Get(sSessionID, "SELECT * FROM MsgFilter");
        }

        public DataSet GetMsgFilter(int iMsgFilterID, string sSessionID)
        {
            return Get(sSessionID, "SELECT * FROM MsgFilter WHERE MsgFilterID=?", iMsgFilterID);
        }

        public DataSet GetMsgFilterWithMsgTypeID(int iMsgTypeID, string sSessionID)
        {
            // Finds the filter through the msg type's MsgFilterID column; when the msg type has no
            // matching filter, the result is an empty DataSet, not null.
            return Get(sSessionID, "SELECT MsgFilter.* FROM MsgFilter JOIN MsgType USING(MsgFilterID) WHERE MsgTypeID=?", iMsgTypeID);
        }

        public bool ModifyMsgFilter(int iMsgFilterID, string sFilterName, string sRuntimeInvokingInfo
            , string sDesigntimeInvokingInfo, string sDes, string sSessionID)
        {
            return Update(sSessionID, "MsgFilter", "MsgFilterID", FilterColumns, iMsgFilterID, sFilterName, sRuntimeInvokingInfo
                , sDesigntimeInvokingInfo, sDes);
        }

        public bool DeleteMsgFilter(int iMsgFilterID, string sSessionID)
        {
            return Delete(sSessionID, "MsgFilter", "MsgFilterID", iMsgFilterID);
        }

        public int AppendMsgFilter(string sFilterName, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo
            , string sDes, string sSessionID)
        {
            return Insert(sSessionID, "MsgFilter", FilterColumns, sFilterName, sRuntimeInvokingInfo, sDesigntimeInvokingInfo, sDes);
        }

        public DataSet GetMsgTypeCategories(string sSessionID)
        {
            return Get(sSessionID, "SELECT * FROM MsgTypeCategory");
        }

        public int AppendMsgTypeCategories(string sName, string sDescription, string sSessionID)
        {
            // Returns the new category's ID, or -1.
            return Insert(sSessionID, "MsgTypeCategory", "Name,Description", sName, sDescription);
        }

        public bool ModifyMsgTypeCategories(int iID, string sName, string sDescription, string sSessionID)
        {
            return Update(sSessionID, "MsgTypeCategory", "MsgTypeCategoryID", "Name,Description", iID, sName, sDescription);
        }

        public bool DeleteMsgTypeCategories(int iID, string sSessionID)
        {
            return Delete(sSessionID, "MsgTypeCategory", "MsgTypeCategoryID", iID);
        }

        public DataSet GetMsgTypes(int iAppTypeID, string sSessionID)
        {
            return Get(sSessionID, "SELECT * FROM MsgType WHERE AppTypeID=?", iAppTypeID);
        }

        public string GetMsgSchema(int iMsgTypeID, string sSessionID)
        {
            // Null when the msg type is missing, and "" when its Schema is NULL.
            return GetValue(sSessionID, "SELECT Schema FROM MsgType WHERE MsgTypeID=?", iMsgTypeID);
        }

        public bool ModifyMsgType(int iMsgTypeID, string sMsgType, string sFriendName, string sMsgFormatSchema
            , string sDes, int iMsgFilterID, int iAppTypeID, int iMsgTypeCategoryID, string sSessionID)
        {
            return Update(sSessionID, "MsgType", "MsgTypeID", "MsgType,FriendName,Schema,Des,MsgFilterID,AppTypeID,MsgTypeCategoryID"
                , iMsgTypeID, sMsgType, sFriendName, sMsgFormatSchema, sDes, iMsgFilterID, iAppTypeID, iMsgTypeCategoryID);
        }

        public bool DeleteMsgType(int iMsgTypeID, string sSessionID)
        {
            return Delete(sSessionID, "MsgType", "MsgTypeID", iMsgTypeID);
        }

        public bool DeleteMsgFilterForMsgType(int iMsgTypeID, int iMsgFilterID, string sSessionID)
        {
            // Sets the filter to 0 only while it is iMsgFilterID. Another filter or an unknown msg
            // type leaves the row alone and returns false with "No row matched".
            return Execute(sSessionID, "UPDATE MsgType SET MsgFilterID=0 WHERE MsgTypeID=? AND MsgFilterID=?", iMsgTypeID, iMsgFilterID);
        }

        public int AppendMsgType(string sMsgType, string sFriendName, string sSchema, int iAppTypeID
            , int iMsgCategoryID, int iMsgFilterID, string sDes, string sSessionID)
        {
            // Goes through AppendMsgTypeForIB with Customize false and no extended properties.
            return AppendMsgTypeForIB(false, sMsgType, sFriendName, sSchema, null, iAppTypeID, iMsgCategoryID, iMsgFilterID, sDes, sSessionID);
        }

        public DataSet GetAppTags(int iAppTypeID, string sSessionID)
        {
            return Get(sSessionID, "SELECT * FROM AppTag WHERE AppTypeID=?", iAppTypeID);
        }

        public string GetAppTagName(int iID, string sSessionID)
        {
            return GetValue(sSessionID, "SELECT FriendName FROM AppTag WHERE AppTagID=?", iID);
        }

        public bool ModifyAppTag(int iAppTagID, string sAppTag, string sFriendName, string sDes
            , int iAppTypeID, string sSessionID)
        {
            return Update(sSessionID, "AppTag", "AppTagID", "AppTag,FriendName,Des,AppTypeID", iAppTagID, sAppTag, sFriendName, sDes, iAppTypeID);
        }

        public bool DeleteAppTag(int iAppTagID, string sSessionID)
        {
            return Delete(sSessionID, "AppTag", "AppTagID", iAppTagID);
        }

        public int AppendAppTag(string sAppTag, string sFriendName, int iAppTypeID, string sDes, string sSessionID)
        {
            // Goes through AppendAppTagForIB with Customize false and no extended properties.
            return AppendAppTagForIB(false, sAppTag, sFriendName, null, iAppTypeID, sDes, sSessionID);
        }

        public DataSet GetMsgTypesForAppTag(int iAppTagID, string sSessionID)
        {
            // Msg types are linked to tags through MsgTypeAppTag rows, not through a column of
            // either table.
            return Get(sSessionID, "SELECT MsgType.* FROM MsgType JOIN MsgTypeAppTag USING(MsgTypeID) WHERE AppTagID=?", iAppTagID);
        }

        /// <summary>
        /// The msg types of the tag with what the message service routes them by.
        /// </summary>
        public DataSet GetMsgTypeForMOMService(int iAppTagID, string sSessionID)
        {
            // The USING joins walk from each relation to its msg type, that type's app type and
            // the app type's system, giving one row per msg type of the tag.
            return Get(sSessionID, "SELECT MsgTypeID,MsgType,Schema,AppTypeID,AppType,AppSysID,AppSys FROM MsgTypeAppTag"
                + " JOIN MsgType USING(MsgTypeID) JOIN AppType USING(AppTypeID) JOIN AppSystem USING(AppSysID) WHERE AppTagID=?", iAppTagID);
        }

        public DataSet GetAppTagsForMsgType(int iMsgTypeID, string sSessionID)
        {
            return Get(sSessionID, "SELECT AppTag.* FROM AppTag JOIN MsgTypeAppTag USING(AppTagID) WHERE MsgTypeID=?", iMsgTypeID);
        }

        public bool DeleteMsgTypeAndAppTagRelation(int iAppTagID, int iMsgTypeID, string sSessionID)
        {
            return Execute(sSessionID, "DELETE FROM MsgTypeAppTag WHERE AppTagID=? AND MsgTypeID=?", iAppTagID, iMsgTypeID);
        }

        public bool AppendMsgTypeAndAppTagRelation(int iAppTagID, int iMsgTypeID, string sSessionID)
        {
            // The relation's rowid is dropped; only success is reported.
            return Insert(sSessionID, "MsgTypeAppTag", "AppTagID,MsgTypeID", iAppTagID, iMsgTypeID) != -1;
        }

        public DataSet GetChannelProcessorTypes(string sSessionID)
        {
            return Get(sSessionID, "SELECT * FROM ChannelProcessorType");
        }

        public bool ModifyChannelProcessorType(int iProcessorTypeID, string sProcessorTypeName, string sDes, string sSessionID)
        {
            return Update(sSessionID, "ChannelProcessorType", "ProcessorTypeID", "ProcessorTypeName,Des", iProcessorTypeID, sProcessorTypeName, sDes);
        }

        public bool DeleteChannelProcessorType(int iProcessorTypeID, string sSessionID)
        {
            return Delete(sSessionID, "ChannelProcessorType", "ProcessorTypeID", iProcessorTypeID);
        }

        public int AppendChannelProcessorType(string sProcessorTypeName, string sDes, string sSessionID)
        {
            return Insert(sSessionID, "ChannelProcessorType", "ProcessorTypeName,Des", sProcessorTypeName, sDes);
        }

        public DataSet GetChannelProcessors(int iProcessorTypeID, string sSessionID)
        {
            return Get(sSessionID, "SELECT * FROM ChannelProcessor WHERE ProcessorTypeID=?", iProcessorTypeID);
        }

        public DataSet GetChannelProcessor(string sID, string sSessionID)
        {
            // Processors are keyed by a string ID given by the caller, not by a rowid.
            return Get(sSessionID, "SELECT * FROM ChannelProcessor WHERE ProcessorID=?", sID);
        }

        public bool ModifyChannelProcessor(string sProcessorID, string sProcessorName, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo
           , string sDesigntimeArgs, string sDes, string sSessionID)
        {
            return Update(sSessionID, "ChannelProcessor", "ProcessorID", "ProcessorName,RuntimeInvokingInfo,DesigntimeInvokingInfo,DesigntimeArgs,Des"
                , sProcessorID, sProcessorName, sRuntimeInvokingInfo, sDesigntimeInvokingInfo, sDesigntimeArgs, sDes);
        }

        public bool DeleteChannelProcessor(string sProcessorID, string sSessionID)
        {
            return Delete(sSessionID, "ChannelProcessor", "ProcessorID", sProcessorID);
        }

        public bool AppendChannelProcessor(string sProcessorID, string sProcessorName, int iProcessorTypeID, string sRuntimeInvokingInfo
            , string sDesigntimeInvokingInfo, string sDesigntimeArgs, string sDes, string sSessionID)
        {
            // ProcessorID comes from the caller, so only success is returned, not the rowid.
            return Insert(sSessionID, "ChannelProcessor", "ProcessorID,ProcessorName,ProcessorTypeID,RuntimeInvokingInfo,DesigntimeInvokingInfo"
                + ",DesigntimeArgs,Des", sProcessorID, sProcessorName, iProcessorTypeID, sRuntimeInvokingInfo, sDesigntimeInvokingInfo
                , sDesigntimeArgs, sDes) != -1;
        }

        public DataSet GetProtocols(string sSessionID)
        {
            return Get(sSessionID, "SELECT * FROM Protocol");
        }

        public bool ModifyProtocol(int iID, string sProtocolID, string sFriendName, string sPARTInvokingInfo, string sPADTInvokingInfo
            , string sDes, string sSessionID)
        {
            // Rows are found by the numeric ID; ProtocolID is among the columns set, so it can
            // change here.
            return Update(sSessionID, "Protocol", "ID", ProtocolColumns, iID, sProtocolID, sFriendName, sPARTInvokingInfo, sPADTInvokingInfo, sDes);
        }

        public int AppendProtocol(string sProtocolID, string sFriendName, string sPARTInvokingInfo, string sPADTInvokingInfo, string sDes, string sSessionID)
        {
            return Insert(sSessionID, "Protocol", ProtocolColumns, sProtocolID, sFriendName, sPARTInvokingInfo, sPADTInvokingInfo, sDes);
        }

        public bool DeleteProtocol(int iID, string sSessionID)
        {
            return Delete(sSessionID, "Protocol", "ID", iID);
        }

        /// <summary>
        /// sCondition is the caller's SQL condition, as given; an empty one returns all end points.
        /// </summary>
        public DataSet GetAppEndPoints(string sCondition, string sSessionID)
        {
            return Get(sSessionID, "SELECT * FROM AppEndPoint" + (string.IsNullOrEmpty(sCondition) ? "" : " WHERE " + sCondition));
        }

        public bool ModifyAppEndPoint(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams
            , string sProtocolID, string sDes, string sSessionID)
        {
            // EndPointID is the key, and the rest of the arguments set the five columns of
            // EndPointColumns.
            return Update(sSessionID, "AppEndPoint", "EndPointID", EndPointColumns, sEndPointID, iAppTagID, sAppAddress, sProtocolParams
                , sProtocolID, sDes);
        }

        public bool AppendAppEndPoint(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams
            , string sProtocolID, string sDes, string sSessionID)
        {
            // EndPointID goes ahead of EndPointColumns, to match the order of the arguments.
            return Insert(sSessionID, "AppEndPoint", "EndPointID," + EndPointColumns, sEndPointID, iAppTagID, sAppAddress, sProtocolParams
                , sProtocolID, sDes) != -1;
        }

        public bool DeleteAppEndPoint(string sEndPointID, string sSessionID)
        {
            return Delete(sSessionID, "AppEndPoint", "EndPointID", sEndPointID);
        }

        public DataSet GetMsgChannelTemplates(string sSessionID)
        {
            return Get(sSessionID, "SELECT * FROM MsgChannelTemplate");
        }

        public DataSet GetMsgChannelTemplate(string sMsgChannelID, string sSessionID)
        {
            return Get(sSessionID, "SELECT * FROM MsgChannelTemplate WHERE MsgChannelID=?", sMsgChannelID);
        }

        public bool ModifyMsgChannelTemplate(string sMsgChannelID, string sChannelName
            , int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType
            , int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType
            , bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression
            , string sChannelProcessors, string sEndPointID, string sResponseChannelID, string sDes
            , string sSessionID)
        {
            // The arguments after the key follow ChannelColumns and then Des: 17 values.
            return Update(sSessionID, "MsgChannelTemplate", "MsgChannelID", ChannelColumns + ",Des", sMsgChannelID, sChannelName
                , iOriginAppSys, iOriginAppType, iOriginAppTag, iOriginMsgType, iTargetAppSys, iTargetAppType, iTargetAppTag, iTargetMsgType
                , bIsSubscription, bIsResponse, iMsgFilterID, sFilterExpression, sChannelProcessors, sEndPointID, sResponseChannelID, sDes);
        }

        public bool DeleteMsgChannelTemplate(string sMsgChannelID, string sSessionID)
        {
            return Delete(sSessionID, "MsgChannelTemplate", "MsgChannelID", sMsgChannelID);
        }

        public bool AppendMsgChannelTemplate(string sMsgChannelID, string sChannelName
            , int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType
            , int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType
            , bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression
            , string sChannelProcessors, string sEndPointID, string sResponseChannelID, string sDes
            , string sSessionID)
        {
            // MsgChannelID and then 17 values, 18 columns in all.
            return Insert(sSessionID, "MsgChannelTemplate", "MsgChannelID," + ChannelColumns + ",Des", sMsgChannelID, sChannelName
                , iOriginAppSys, iOriginAppType, iOriginAppTag, iOriginMsgType, iTargetAppSys, iTargetAppType, iTargetAppTag, iTargetMsgType
                , bIsSubscription, bIsResponse, iMsgFilterID, sFilterExpression, sChannelProcessors, sEndPointID, sResponseChannelID, sDes) != -1;
        }

        public DataSet GetExceptionChannelTemplates(string sSessionID)
        {
            return Get(sSessionID, "SELECT * FROM ExceptionChannelTemplate");
        }

        public bool ModifyExceptionChannelTemplate(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType
            , int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes, string sSessionID)
        {
            // ChannelID is the key; the other arguments follow ExceptionChannelColumns.
            return Update(sSessionID, "ExceptionChannelTemplate", "ChannelID", ExceptionChannelColumns, sChannelID, sChannelName
                , iOriginAppSys, iOriginAppType, iOriginAppTag, iOriginMsgType, sEndPointID, sDes);
        }

        public bool DeleteExceptionChannelTemplate(string sChannelID, string sSessionID)
        {
            return Delete(sSessionID, "ExceptionChannelTemplate", "ChannelID", sChannelID);
        }

        public bool AppendExceptionChannelTemplate(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType
            , int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes, string sSessionID)
        {
            return Insert(sSessionID, "ExceptionChannelTemplate", "ChannelID," + ExceptionChannelColumns, sChannelID, sChannelName
                , iOriginAppSys, iOriginAppType, iOriginAppTag, iOriginMsgType, sEndPointID, sDes) != -1;
        }

        public DataSet GetIBEntities(string sSessionID)
        {
            return Get(sSessionID, "SELECT * FROM IBEntity");
        }

        public bool ModifyIBEntity(int iEntityID, string sEntityTag, string sFriendName, string sExtendProperties, string sDes
            , string sSessionID)
        {
            return Update(sSessionID, "IBEntity", "EntityID", "EntityTag,FriendName,ExtendProperties,Des", iEntityID, sEntityTag
                , sFriendName, sExtendProperties, sDes);
        }

        public bool DeleteIBEntity(int iEntityID, string sSessionID)
        {
            return Delete(sSessionID, "IBEntity", "EntityID", iEntityID);
        }

        /// <summary>
        /// Appends the entity's app system first and hands its ID out through iAppSysID.
        /// </summary>
        public int AppendIBEntity(string sEntityTag, string sFriendName, string sAppSys, string sFriendNameForAppSys
            , string sExtendProperties, out int iAppSysID, string sDes, string sSessionID)
        {
            // These are two separate inserts. When the entity insert fails, the app system row
            // stays, iAppSysID keeps its ID and -1 is returned. When the app system insert fails,
            // the entity is skipped and both results are -1.
            iAppSysID = AppendAppSystem(sAppSys, sFriendNameForAppSys, null, sSessionID);
            return iAppSysID == -1 ? -1 : Insert(sSessionID, "IBEntity", "EntityTag,FriendName,ExtendProperties,Des,AppSysID"
                , sEntityTag, sFriendName, sExtendProperties, sDes, iAppSysID);
        }

        public DataSet GetAppTypesForIB(int iAppSysID, string sSessionID)
        {
            // The ForIB forwards use the plain member's SQL, but errors are stored under the ForIB
            // name, as the outermost frame.
            return GetAppTypes(iAppSysID, sSessionID);
        }

        public DataSet GetSubAppTypesForIB(int iParentID, int iAppSysID, string sSessionID)
        {
            return GetSubAppTypes(iParentID, iAppSysID, sSessionID);
        }

        public bool ModifyAppTypeForIB(int iAppTypeID, string sAppType, string sFriendName, string sExtendProperties
            , string sDes, int iAppSysID, string sSessionID)
        {
            // Unlike ModifyAppType, this also sets ExtendProperties.
            return Update(sSessionID, "AppType", "AppTypeID", "AppType,FriendName,ExtendProperties,Des,AppSysID", iAppTypeID, sAppType
                , sFriendName, sExtendProperties, sDes, iAppSysID);
        }

        public bool DeleteAppTypeForIB(int iAppTypeID, string sSessionID)
        {
            return DeleteAppType(iAppTypeID, sSessionID);
        }

        public int AppendAppTypeForIB(string sAppType, string sFriendName, string sExtendProperties
            , string sDes, int iAppSysID, string sSessionID)
        {
            return AppendSubAppTypeForIB(sAppType, sFriendName, sExtendProperties, sDes, iAppSysID, 0, sSessionID);
        }

        public int AppendSubAppTypeForIB(string sAppType, string sFriendName, string sExtendProperties
            , string sDes, int iAppSysID, int iParentID, string sSessionID)
        {
            // Every app type append in this class ends here; ParentID 0 marks a top-level type.
            return Insert(sSessionID, "AppType", "AppType,FriendName,ExtendProperties,Des,AppSysID,ParentID", sAppType, sFriendName
                , sExtendProperties, sDes, iAppSysID, iParentID);
        }

        public DataSet GetMsgFilterForIB(int iMsgFilterID, string sSessionID)
        {
            return GetMsgFilter(iMsgFilterID, sSessionID);
        }

        public DataSet GetMsgFilterWithMsgTypeIDForIB(int iMsgTypeID, string sSessionID)
        {
            return GetMsgFilterWithMsgTypeID(iMsgTypeID, sSessionID);
        }

        public bool ModifyMsgFilterForIB(int iMsgFilterID, string sFilterName, string sRuntimeInvokingInfo
            , string sDesigntimeInvokingInfo, string sDes, string sSessionID)
        {
            return ModifyMsgFilter(iMsgFilterID, sFilterName, sRuntimeInvokingInfo, sDesigntimeInvokingInfo, sDes, sSessionID);
        }

        public bool DeleteMsgFilterForIB(int iMsgFilterID, string sSessionID)
        {
            return DeleteMsgFilter(iMsgFilterID, sSessionID);
        }

        public int AppendMsgFilterForIB(string sFilterName, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo
            , string sDes, string sSessionID)
        {
            return AppendMsgFilter(sFilterName, sRuntimeInvokingInfo, sDesigntimeInvokingInfo, sDes, sSessionID);
        }

        public DataSet GetMsgTypesForIB(int iAppTypeID, string sSessionID)
        {
            return GetMsgTypes(iAppTypeID, sSessionID);
        }

        public string GetMsgSchemaForIB(int iMsgTypeID, string sSessionID)
        {
            return GetMsgSchema(iMsgTypeID, sSessionID);
        }

        public string GetMsgSchemaForIBByAppTagID(int iAppTagID, string sSessionID)
        {
            // With several msg types on the tag, only the first row's schema is returned.
            return GetValue(sSessionID, "SELECT Schema FROM MsgType JOIN MsgTypeAppTag USING(MsgTypeID) WHERE AppTagID=?", iAppTagID);
        }

        public string GetMsgTypeExPropertiesForIB(int iMsgTypeID, string sSessionID)
        {
            return GetValue(sSessionID, "SELECT ExtendProperties FROM MsgType WHERE MsgTypeID=?", iMsgTypeID);
        }

        public string GetMsgTypeExPropertyForIB(int iMsgTypeID, string sKey, string sSessionID)
        {
            string sProperties = GetMsgTypeExPropertiesForIB(iMsgTypeID, sSessionID);
            // Null here means GetValue has already recorded the failure; a NULL column comes back
            // as "" and is searched like any other value.
            if (sProperties == null)
                return null;
            // Pairs are split on ';' and trimmed, and the first pair that starts with key= wins,
            // with the rest of it as the value. E.g. "Port=80; Mode=A" with sKey "Mode" gives "A",
            // and a value may itself contain '='.
            foreach (string sPair in sProperties.Split(';'))
                if (sPair.Trim().StartsWith(sKey + "="))
                    return sPair.Trim().Substring(sKey.Length + 1);
            // Reached also for empty or NULL properties, since "" splits into one empty pair.
            SetError(sSessionID, "No extended property " + sKey);
            return null;
        }

        public bool ModifyMsgSchemaForIB(int iMsgTypeID, string sMsgSchema, string sSessionID)
        {
            // Sets only Schema.
            return Update(sSessionID, "MsgType", "MsgTypeID", "Schema", iMsgTypeID, sMsgSchema);
        }

        public bool ModifyMsgTypeForIB(bool bCustomize, int iMsgTypeID, string sMsgType, string sFriendName, string sMsgFormatSchema
            , string sExtendProperties, string sDes, int iMsgFilterID, int iAppTypeID, int iMsgTypeCategoryID, string sSessionID)
        {
            // The arguments after the key follow the column list, starting with Customize.
            return Update(sSessionID, "MsgType", "MsgTypeID", "Customize,MsgType,FriendName,Schema,ExtendProperties,Des,MsgFilterID"
                + ",AppTypeID,MsgTypeCategoryID", iMsgTypeID, bCustomize, sMsgType, sFriendName, sMsgFormatSchema, sExtendProperties
                , sDes, iMsgFilterID, iAppTypeID, iMsgTypeCategoryID);
        }

        public bool DeleteMsgTypeForIB(int iMsgTypeID, string sSessionID)
        {
            return DeleteMsgType(iMsgTypeID, sSessionID);
        }

        public bool DeleteMsgFilterForMsgTypeForIB(int iMsgTypeID, int iMsgFilterID, string sSessionID)
        {
            return DeleteMsgFilterForMsgType(iMsgTypeID, iMsgFilterID, sSessionID);
        }

        public int AppendMsgTypeForIB(bool bCustomize, string sMsgType, string sFriendName, string sSchema
            , string sExtendProperties, int iAppTypeID, int iMsgCategoryID, int iMsgFilterID
            , string sDes, string sSessionID)
        {
            return Insert(sSessionID, "MsgType", "Customize,MsgType,FriendName,Schema,ExtendProperties,AppTypeID,MsgTypeCategoryID"
                + ",MsgFilterID,Des", bCustomize, sMsgType, sFriendName, sSchema, sExtendProperties, iAppTypeID, iMsgCategoryID
                , iMsgFilterID, sDes);
        }

        public DataSet GetAppTagsForIB(int iAppTypeID, string sSessionID)
        {
            return GetAppTags(iAppTypeID, sSessionID);
        }

        public string GetAppTagNameForIB(int iID, string sSessionID)
        {
            return GetAppTagName(iID, sSessionID);
        }

        public bool ModifyAppTagForIB(bool bCustomize, int iAppTagID, string sAppTag, string sFriendName
            , string sExtendProperties, string sDes, int iAppTypeID, string sSessionID)
        {
            return Update(sSessionID, "AppTag", "AppTagID", "Customize,AppTag,FriendName,ExtendProperties,Des,AppTypeID", iAppTagID
                , bCustomize, sAppTag, sFriendName, sExtendProperties, sDes, iAppTypeID);
        }

        public bool DeleteAppTagForIB(int iAppTagID, string sSessionID)
        {
            return DeleteAppTag(iAppTagID, sSessionID);
        }

        public int AppendAppTagForIB(bool bCustomize, string sAppTag, string sFriendName, string sExtendProperties
            , int iAppTypeID, string sDes, string sSessionID)
        {
            return Insert(sSessionID, "AppTag", "Customize,AppTag,FriendName,ExtendProperties,AppTypeID,Des", bCustomize, sAppTag
                , sFriendName, sExtendProperties, iAppTypeID, sDes);
        }

        public DataSet GetMsgTypesForAppTagForIB(int iAppTagID, string sSessionID)
        {
            return GetMsgTypesForAppTag(iAppTagID, sSessionID);
        }

        public DataSet GetAppTagsForMsgTypeForIB(int iMsgTypeID, string sSessionID)
        {
            return GetAppTagsForMsgType(iMsgTypeID, sSessionID);
        }

        public bool DeleteMsgTypeAndAppTagRelationForIB(int iAppTagID, int iMsgTypeID, string sSessionID)
        {
            return DeleteMsgTypeAndAppTagRelation(iAppTagID, iMsgTypeID, sSessionID);
        }

        public bool AppendMsgTypeAndAppTagRelationForIB(int iAppTagID, int iMsgTypeID, string sSessionID)
        {
            return AppendMsgTypeAndAppTagRelation(iAppTagID, iMsgTypeID, sSessionID);
        }

        public DataSet GetAppEndPointsForIB(string sCondition, string sSessionID)
        {
            return GetAppEndPoints(sCondition, sSessionID);
        }

        public bool ModifyAppEndPointForIB(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams
            , string sProtocolID, string sDes, string sSessionID)
        {
            return ModifyAppEndPoint(sEndPointID, iAppTagID, sAppAddress, sProtocolParams, sProtocolID, sDes, sSessionID);
        }

        public bool AppendAppEndPointForIB(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams
            , string sProtocolID, string sDes, string sSessionID)
        {
            return AppendAppEndPoint(sEndPointID, iAppTagID, sAppAddress, sProtocolParams, sProtocolID, sDes, sSessionID);
        }

        public bool DeleteAppEndPointForIB(string sEndPointID, string sSessionID)
        {
            return DeleteAppEndPoint(sEndPointID, sSessionID);
        }

        public DataSet GetMsgChannelsForIB(string sSessionID)
        {
            return Get(sSessionID, "SELECT * FROM MsgChannel");
        }

        public DataSet GetMsgChannelForIB(string sMsgChannelID, string sSessionID)
        {
            return Get(sSessionID, "SELECT * FROM MsgChannel WHERE MsgChannelID=?", sMsgChannelID);
        }

        public bool ModifyMsgChannelForIB(string sMsgChannelID, string sChannelName
            ,int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType
            , int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType
            , bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression
            , string sChannelProcessors, string sEndPointID, string sResponseChannelID
            , string sExtendProperties, string sDes, string sSessionID)
        {
            return Update(sSessionID, "MsgChannel", "MsgChannelID", ChannelColumns + ",ExtendProperties,Des", sMsgChannelID, sChannelName
                , iOriginAppSys, iOriginAppType, iOriginAppTag, iOriginMsgType, iTargetAppSys, iTargetAppType, iTargetAppTag, iTargetMsgType
                , bIsSubscription, bIsResponse, iMsgFilterID, sFilterExpression, sChannelProcessors, sEndPointID, sResponseChannelID
                , sExtendProperties, sDes);
        }

        public bool EnabledMsgChannelForIB(string sChannelID, bool bEnabled, string sSessionID)
        {
            // Sets the Enabled column alone, on the channel whose MsgChannelID is sChannelID.
            return Update(sSessionID, "MsgChannel", "MsgChannelID", "Enabled", sChannelID, bEnabled);
        }

        public bool DeleteMsgChannelForIB(string sMsgChannelID, string sSessionID)
        {
            return Delete(sSessionID, "MsgChannel", "MsgChannelID", sMsgChannelID);
        }

        public bool AppendMsgChannelForIB(string sMsgChannelID, string sChannelName
            , int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType
            , int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType
            , bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression
            , string sChannelProcessors, string sEndPointID, string sResponseChannelID
            , string sExtendProperties, string sDes, string sSessionID)
        {
            return Insert(sSessionID, "MsgChannel", "MsgChannelID," + ChannelColumns + ",ExtendProperties,Des", sMsgChannelID, sChannelName
                , iOriginAppSys, iOriginAppType, iOriginAppTag, iOriginMsgType, iTargetAppSys, iTargetAppType, iTargetAppTag, iTargetMsgType
                , bIsSubscription, bIsResponse, iMsgFilterID, sFilterExpression, sChannelProcessors, sEndPointID, sResponseChannelID
                , sExtendProperties, sDes) != -1;
        }

        public DataSet GetExceptionChannelsForIB(string sSessionID)
        {
            return Get(sSessionID, "SELECT * FROM ExceptionChannel");
        }

        public bool ModifyExceptionChannelForIB(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType
            , int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes, string sSessionID)
        {
            return Update(sSessionID, "ExceptionChannel", "ChannelID", ExceptionChannelColumns, sChannelID, sChannelName
                , iOriginAppSys, iOriginAppType, iOriginAppTag, iOriginMsgType, sEndPointID, sDes);
        }

        public bool DeleteExceptionChannelForIB(string sChannelID, string sSessionID)
        {
            return Delete(sSessionID, "ExceptionChannel", "ChannelID", sChannelID);
        }

        public bool AppendExceptionChannelForIB(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType
            , int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes, string sSessionID)
        {
            return Insert(sSessionID, "ExceptionChannel", "ChannelID," + ExceptionChannelColumns, sChannelID, sChannelName
                , iOriginAppSys, iOriginAppType, iOriginAppTag, iOriginMsgType, sEndPointID, sDes) != -1;
        }

        public bool EnabledExceptionChannelForIB(string sChannelID, bool bEnabled, string sSessionID)
        {
            return Update(sSessionID, "ExceptionChannel", "ChannelID", "Enabled", sChannelID, bEnabled);
        }

        /// <summary>
        /// Removes the relation of the named msg type and app tag, then the msg type when no tag
        /// uses it any more.
        /// </summary>
        public bool UnRegMsgType(string sEntityTag, string sAppType, string sMsgType, string sAppTag, string sSessionID)
        {
            // The relation delete goes through Execute, so removing no relation is a failure, and
            // the && then skips the msg type delete. That second step goes through Run, so
            // deleting no msg type still succeeds. Msg types still linked to another tag are kept
            // by the NOT IN test.
            return Execute(sSessionID, "DELETE FROM MsgTypeAppTag WHERE (AppTagID,MsgTypeID) IN (SELECT AppTagID,MsgTypeID FROM ("
                + IDsByNames + "))", sEntityTag, sAppType, sAppTag, sMsgType)
                && Run(sSessionID, null, "DELETE FROM MsgType WHERE MsgTypeID IN (SELECT MsgTypeID FROM (" + IDsByNames
                + ")) AND MsgTypeID NOT IN (SELECT MsgTypeID FROM MsgTypeAppTag)", sEntityTag, sAppType, sAppTag, sMsgType) != -1;
        }

        /// <summary>
        /// Appends the subscription channel between the named origin and target and returns its ID.
        /// </summary>
        public string SubscibeByNewConsumer(string sMsgChannelID, string sChannelName
            , string sOriginEntity, string sOriginAppType, string sOriginAppTag, string sOriginMsgType
            , string sTargetEntity, string sTargetAppType, string sTargetAppTag, string sTargetMsgType
            , string sFilterExpression, string sExtendProperties, string sSessionID)
        {
            // The SELECT fills the 18 columns in order: ID, name, the origin's four IDs, the
            // target's four IDs, IsSubscription 1, IsResponse 0, MsgFilterID 0, filter expression,
            // three NULLs, extended properties. The ? values bind in text order, so the four
            // SELECT values come before the origin names. Names that match nothing insert no row,
            // so null is returned.
            return Execute(sSessionID, "INSERT INTO MsgChannel(MsgChannelID," + ChannelColumns + ",ExtendProperties)"
                + " SELECT ?,?,o.*,t.*,1,0,0,?,NULL,NULL,NULL,? FROM (" + IDsByNames + ") o,(" + IDsByNames + ") t"
                , sMsgChannelID, sChannelName, sFilterExpression, sExtendProperties, sOriginEntity, sOriginAppType, sOriginAppTag
                , sOriginMsgType, sTargetEntity, sTargetAppType, sTargetAppTag, sTargetMsgType) ? sMsgChannelID : null;
        }

        public string GetMsgSchemaByMsgEntity(string sEntityTag, string sAppType, string sMsgType, string sSessionID)
        {
            // The entity is reached through the app system that it shares with the app type; the
            // first matching schema is returned.
            return GetValue(sSessionID, "SELECT Schema FROM MsgType JOIN AppType USING(AppTypeID) JOIN IBEntity e USING(AppSysID)"
                + " WHERE EntityTag=? AND AppType=? AND MsgType=?", sEntityTag, sAppType, sMsgType);
        }

        public DataSet GetData(string sSql, string sSessionID)
        {
            // sSql runs as given, with no parameters; the result is null on failure.
            return Get(sSessionID, sSql);
        }

        public bool ExecuteNonQuery(string sSql, string sSessionID)
        {
            // Unlike Execute, any count is a success here: a statement that changes no row still
            // returns true.
            return Run(sSessionID, null, sSql) != -1;
        }

        /// <summary>
        /// Deletes the msg types related to the app tag with their filters; their relations go
        /// with them.
        /// </summary>
        public bool DeleteMsgTypeForWF(int appTagID, string sSessionID)
        {
            // The filters go first because their subquery reads the relations that the second
            // statement depends on; in the other order it could find nothing. appTagID is passed
            // twice, one value for each ?.
            return Run(sSessionID, null, "DELETE FROM MsgFilter WHERE MsgFilterID IN (SELECT MsgFilterID FROM MsgType JOIN MsgTypeAppTag"
                + " USING(MsgTypeID) WHERE AppTagID=?);DELETE FROM MsgType WHERE MsgTypeID IN (SELECT MsgTypeID FROM MsgTypeAppTag"
                + " WHERE AppTagID=?)", appTagID, appTagID) != -1;
        }

        public bool TerminateMessagePublish( string msgId, string sSessionID )
        {
            // Sets Status to "Terminated", the value CleanInvalidMessages looks for; an unknown
            // msgId returns false.
            return Update(sSessionID, "PubMsg", "MsgID", "Status", msgId, "Terminated");
        }

        /// <summary>
        /// Deletes the terminated messages and those whose channel is gone.
        /// </summary>
        public bool CleanInvalidMessages( string sSessionID )
        {
            // Success does not depend on any row being deleted.
            return Run(sSessionID, null, "DELETE FROM PubMsg WHERE Status='Terminated'"
                + " OR MsgChannelID NOT IN (SELECT MsgChannelID FROM MsgChannel)") != -1;
        }

        /// <summary>
        /// Deletes the channels whose origin or target msg type or app tag is gone.
        /// </summary>
        public bool CleanInvalidChannels( string sSessionID )
        {
            // A channel is removed when any of its four references is missing from the current
            // rows.
            return Run(sSessionID, null, "DELETE FROM MsgChannel WHERE OriginMsgType NOT IN (SELECT MsgTypeID FROM MsgType)"
                + " OR TargetMsgType NOT IN (SELECT MsgTypeID FROM MsgType) OR OriginAppTag NOT IN (SELECT AppTagID FROM AppTag)"
                + " OR TargetAppTag NOT IN (SELECT AppTagID FROM AppTag)") != -1;
        }

        public string GetPubMsgContent( string msgId, string sSessionID )
        {
            return GetValue(sSessionID, "SELECT Content FROM PubMsg WHERE MsgID=?", msgId);
        }

        /// <summary>
        /// Returns the script that creates on another portal's database, by names, what is missing
        /// of the category, the entity, the app type chain and the msg type, with the schema and
        /// extended properties that msgTypeID has here.
        /// </summary>
        public string CreateMsgTypeSQL( bool bCustomize, string msgTypeCategory, string entityTag, string entityName
            , AppTypeLayer appTypeTopLayer, string msgType, string msgTypeName, int msgTypeID, string sSessionID )
        {
            // Null here means the msg type is missing or the query failed, and no script is made;
            // a NULL schema comes back as "" and is written as ''.
            string sSchema = GetMsgSchema(msgTypeID, sSessionID);
            if (sSchema == null)
                return null;
            StringBuilder oScript = new StringBuilder();
            // The category is keyed by its name alone.
            string sCategory = Ensure(oScript, "MsgTypeCategory", "MsgTypeCategoryID", "Name", Quote(msgTypeCategory), "", "");
            // EnsureAppTypes runs while the arguments are built, so its statements land after the
            // category's and before the msg type's. The script therefore creates the category, app
            // system, entity, app types and msg type in that order. Because the key is name and
            // app type, an existing msg type keeps its own schema.
            Ensure(oScript, "MsgType", "MsgTypeID", "MsgType,AppTypeID", Quote(msgType) + "," + EnsureAppTypes(oScript, entityTag
                , entityName, appTypeTopLayer), ",FriendName,Schema,ExtendProperties,Customize,MsgTypeCategoryID", "," + Quote(msgTypeName)
                + "," + Quote(sSchema) + "," + Quote(GetMsgTypeExPropertiesForIB(msgTypeID, sSessionID)) + "," + (bCustomize ? 1 : 0)
                + "," + sCategory);
            return oScript.ToString();
        }

        /// <summary>
        /// Returns the script that creates on another portal's database, by names, what is missing
        /// of the entity, the app type chain and the app tag, with the relations to the msg types
        /// that appTagID has here.
        /// </summary>
        public string CreateAppTagInterfaceSQL( bool bCustomize, bool bPlugin, string entityTag, string entityName
            , AppTypeLayer appTypeTopLayer, string appTag, string appTagName, string appTagExProp
            , int appTagID, string appTagDesc, string sSessionID )
        {
            // The relations are read first; on failure, no script is made.
            DataSet oMsgTypes = GetMsgTypesForAppTag(appTagID, sSessionID);
            if (oMsgTypes == null)
                return null;
            StringBuilder oScript = new StringBuilder();
            // As in CreateMsgTypeSQL, the entity and app type statements come before the app
            // tag's, since EnsureAppTypes runs while the arguments are built. An app tag with that
            // name under the app type is left as it is.
            string sAppTag = Ensure(oScript, "AppTag", "AppTagID", "AppTag,AppTypeID", Quote(appTag) + "," + EnsureAppTypes(oScript
                , entityTag, entityName, appTypeTopLayer), ",FriendName,ExtendProperties,Des,Customize", "," + Quote(appTagName) + ","
                + Quote(appTagExProp) + "," + Quote(appTagDesc) + "," + (bCustomize ? 1 : 0));
            // Each relation finds its msg type on the target by name alone, so that msg type has
            // to exist there before this script runs, e.g. from a CreateMsgTypeSQL script. A
            // relation that already exists is not added again.
            foreach (DataRow oRow in oMsgTypes.Tables[0].Rows)
                Ensure(oScript, "MsgTypeAppTag", "MsgTypeID", "AppTagID,MsgTypeID", sAppTag + ",(SELECT MsgTypeID FROM MsgType WHERE MsgType="
                    + Quote(oRow["MsgType"]) + ")", "", "");
            return oScript.ToString();
        }
    }
}
