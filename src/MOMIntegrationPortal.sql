-- Tables of the portal's settings, one a kind of row; run at every start, creating those that are missing.
PRAGMA foreign_keys = ON;
CREATE TABLE IF NOT EXISTS AppSystem(AppSysID INTEGER PRIMARY KEY, AppSys TEXT, FriendName TEXT, Des TEXT);
CREATE TABLE IF NOT EXISTS AppType(AppTypeID INTEGER PRIMARY KEY, AppType TEXT, FriendName TEXT, Des TEXT
    , AppSysID INTEGER REFERENCES AppSystem, ParentID INTEGER DEFAULT 0, ExtendProperties TEXT);
CREATE TABLE IF NOT EXISTS MsgFilter(MsgFilterID INTEGER PRIMARY KEY, FilterName TEXT, RuntimeInvokingInfo TEXT
    , DesigntimeInvokingInfo TEXT, Des TEXT);
CREATE TABLE IF NOT EXISTS MsgTypeCategory(MsgTypeCategoryID INTEGER PRIMARY KEY, Name TEXT, Description TEXT);
CREATE TABLE IF NOT EXISTS MsgType(MsgTypeID INTEGER PRIMARY KEY, MsgType TEXT, FriendName TEXT, Schema TEXT, Des TEXT
    , MsgFilterID INTEGER DEFAULT 0, AppTypeID INTEGER REFERENCES AppType, MsgTypeCategoryID INTEGER
    , ExtendProperties TEXT, Customize INTEGER DEFAULT 0);
CREATE TABLE IF NOT EXISTS AppTag(AppTagID INTEGER PRIMARY KEY, AppTag TEXT, FriendName TEXT, Des TEXT
    , AppTypeID INTEGER REFERENCES AppType, ExtendProperties TEXT, Customize INTEGER DEFAULT 0);
CREATE TABLE IF NOT EXISTS MsgTypeAppTag(AppTagID INTEGER NOT NULL REFERENCES AppTag ON DELETE CASCADE
    , MsgTypeID INTEGER NOT NULL REFERENCES MsgType ON DELETE CASCADE, PRIMARY KEY(AppTagID, MsgTypeID));
CREATE TABLE IF NOT EXISTS ChannelProcessorType(ProcessorTypeID INTEGER PRIMARY KEY, ProcessorTypeName TEXT, Des TEXT);
CREATE TABLE IF NOT EXISTS ChannelProcessor(ProcessorID TEXT PRIMARY KEY, ProcessorName TEXT
    , ProcessorTypeID INTEGER REFERENCES ChannelProcessorType, RuntimeInvokingInfo TEXT, DesigntimeInvokingInfo TEXT
    , DesigntimeArgs TEXT, Des TEXT);
CREATE TABLE IF NOT EXISTS Protocol(ID INTEGER PRIMARY KEY, ProtocolID TEXT, FriendName TEXT, PARTInvokingInfo TEXT
    , PADTInvokingInfo TEXT, Des TEXT);
CREATE TABLE IF NOT EXISTS AppEndPoint(EndPointID TEXT PRIMARY KEY, AppTagID INTEGER, AppAddress TEXT, ProtocolParams TEXT
    , ProtocolID TEXT, Des TEXT);
CREATE TABLE IF NOT EXISTS MsgChannelTemplate(MsgChannelID TEXT PRIMARY KEY, ChannelName TEXT
    , OriginAppSys INTEGER, OriginAppType INTEGER, OriginAppTag INTEGER, OriginMsgType INTEGER
    , TargetAppSys INTEGER, TargetAppType INTEGER, TargetAppTag INTEGER, TargetMsgType INTEGER
    , IsSubscription INTEGER, IsResponse INTEGER, MsgFilterID INTEGER, FilterExpression TEXT
    , ChannelProcessors TEXT, EndPointID TEXT, ResponseChannelID TEXT, Des TEXT);
CREATE TABLE IF NOT EXISTS ExceptionChannelTemplate(ChannelID TEXT PRIMARY KEY, ChannelName TEXT
    , OriginAppSys INTEGER, OriginAppType INTEGER, OriginAppTag INTEGER, OriginMsgType INTEGER, EndPointID TEXT, Des TEXT);
CREATE TABLE IF NOT EXISTS IBEntity(EntityID INTEGER PRIMARY KEY, EntityTag TEXT, FriendName TEXT, ExtendProperties TEXT
    , Des TEXT, AppSysID INTEGER REFERENCES AppSystem);
CREATE TABLE IF NOT EXISTS MsgChannel(MsgChannelID TEXT PRIMARY KEY, ChannelName TEXT
    , OriginAppSys INTEGER, OriginAppType INTEGER, OriginAppTag INTEGER, OriginMsgType INTEGER
    , TargetAppSys INTEGER, TargetAppType INTEGER, TargetAppTag INTEGER, TargetMsgType INTEGER
    , IsSubscription INTEGER, IsResponse INTEGER, MsgFilterID INTEGER, FilterExpression TEXT
    , ChannelProcessors TEXT, EndPointID TEXT, ResponseChannelID TEXT, ExtendProperties TEXT, Des TEXT
    , Enabled INTEGER DEFAULT 1);
CREATE TABLE IF NOT EXISTS ExceptionChannel(ChannelID TEXT PRIMARY KEY, ChannelName TEXT
    , OriginAppSys INTEGER, OriginAppType INTEGER, OriginAppTag INTEGER, OriginMsgType INTEGER, EndPointID TEXT, Des TEXT
    , Enabled INTEGER DEFAULT 1);
-- Published messages, written by the message runtime.
CREATE TABLE IF NOT EXISTS PubMsg(MsgID TEXT PRIMARY KEY, MsgChannelID TEXT, Content TEXT, Status TEXT);
