/*
 * Session-free counterpart of ISystemIntegration, with the same members, return types and argument
 * order minus the trailing sSessionID. It also declares GetMsgTypeCategoriesForIB, which the
 * session-based contract does not. Callers get IB entity registration, extended-property variants,
 * enable switches, name-based unregistering and subscribing, and the sSql, message-ID and
 * AppTypeLayer utilities.
 */
using System.Data;

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal
{
    public interface ISystemIntegrationForClient
    {
        DataSet GetIBEntities();

        bool ModifyIBEntity(int iEntityID, string sEntityTag, string sFriendName, string sExtendProperties, string sDes);

        bool DeleteIBEntity(int iEntityID);

        /// <summary>
        /// iAppSysID is an out argument placed before sDes, so the call must pass out there and
        /// receives the system ID alongside the int result.
        /// </summary>
        int AppendIBEntity(string sEntityTag, string sFriendName, string sAppSys, string sFriendNameForAppSys
            , string sExtendProperties, out int iAppSysID, string sDes);


        DataSet GetAppTypesForIB(int iAppSysID);

        DataSet GetSubAppTypesForIB(int iParentID, int iAppSysID);

        bool ModifyAppTypeForIB(int iAppTypeID, string sAppType, string sFriendName, string sExtendProperties
           , string sDes, int iAppSysID);

        bool DeleteAppTypeForIB(int iAppTypeID);

        int AppendAppTypeForIB(string sAppType, string sFriendName, string sExtendProperties
            , string sDes, int iAppSysID);

        /// <summary>
        /// Adds iParentID after iAppSysID; no modify call here changes a type's parent.
        /// </summary>
        int AppendSubAppTypeForIB(string sAppType, string sFriendName, string sExtendProperties
            , string sDes, int iAppSysID, int iParentID);


        DataSet GetMsgFilterForIB(int iMsgFilterID);

        DataSet GetMsgFilterWithMsgTypeIDForIB(int iMsgTypeID);

        bool ModifyMsgFilterForIB(int iMsgFilterID, string sFilterName, string sRuntimeInvokingInfo
            , string sDesigntimeInvokingInfo, string sDes);

        bool DeleteMsgFilterForIB(int iMsgFilterID);

        int AppendMsgFilterForIB(string sFilterName, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo
            , string sDes);


        /// <summary>
        /// ISystemIntegration declares no member of this name, though IMOMBaseSetting has
        /// GetMsgTypeCategories.
        /// </summary>
        DataSet GetMsgTypeCategoriesForIB();


        DataSet GetMsgTypesForIB(int iAppTypeID);

        string GetMsgSchemaForIB(int iMsgTypeID);

        /// <summary>
        /// Looks up the schema through an app-tag ID instead of a message-type ID.
        /// </summary>
        string GetMsgSchemaForIBByAppTagID(int iAppTagID);

        string GetMsgTypeExPropertiesForIB(int iMsgTypeID);

        string GetMsgTypeExPropertyForIB(int iMsgTypeID, string sKey);

        bool ModifyMsgSchemaForIB(int iMsgTypeID, string sMsgSchema);

        /// <summary>
        /// bCustomize comes first; sDes precedes the filter, app-type and category IDs here but
        /// comes last in AppendMsgTypeForIB, and mixing these ints still compiles.
        /// </summary>
        bool ModifyMsgTypeForIB(bool bCustomize,  int iMsgTypeID, string sMsgType, string sFriendName, string sMsgFormatSchema
            , string sExtendProperties, string sDes, int iMsgFilterID, int iAppTypeID, int iMsgTypeCategoryID);

        bool DeleteMsgTypeForIB(int iMsgTypeID);

        bool DeleteMsgFilterForMsgTypeForIB(int iMsgTypeID, int iMsgFilterID);

        int AppendMsgTypeForIB(bool bCustomize, string sMsgType, string sFriendName, string sSchema
            , string sExtendProperties, int iAppTypeID, int iMsgCategoryID, int iMsgFilterID
            , string sDes);


        DataSet GetAppTagsForIB(int iAppTypeID);

        string GetAppTagNameForIB(int iID);

        bool ModifyAppTagForIB(bool bCustomize,  int iAppTagID, string sAppTag, string sFriendName
            , string sExtendProperties, string sDes, int iAppTypeID);

        bool DeleteAppTagForIB(int iAppTagID);

        /// <summary>
        /// iAppTypeID precedes sDes here but is last in ModifyAppTagForIB.
        /// </summary>
        int AppendAppTagForIB(bool bCustomize, string sAppTag, string sFriendName, string sExtendProperties
            , int iAppTypeID, string sDes);


        DataSet GetMsgTypesForAppTagForIB(int iAppTagID);

        DataSet GetAppTagsForMsgTypeForIB(int iMsgTypeID);

        bool DeleteMsgTypeAndAppTagRelationForIB(int iAppTagID, int iMsgTypeID);

        bool AppendMsgTypeAndAppTagRelationForIB(int iAppTagID, int iMsgTypeID);


        DataSet GetAppEndPointsForIB(string sCondition);

        bool ModifyAppEndPointForIB(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams
            , string sProtocolID, string sDes);

        bool AppendAppEndPointForIB(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams
            , string sProtocolID, string sDes);

        bool DeleteAppEndPointForIB(string sEndPointID);


        DataSet GetMsgChannelsForIB();

        DataSet GetMsgChannelForIB(string sMsgChannelID);

        /// <summary>
        /// Takes the channel-template argument sequence with sExtendProperties before sDes,
        /// matching AppendMsgChannelForIB exactly.
        /// </summary>
        bool ModifyMsgChannelForIB(string sMsgChannelID, string sChannelName
            , int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType
            , int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType
            , bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression
            , string sChannelProcessors, string sEndPointID, string sResponseChannelID
            , string sExtendProperties, string sDes);

        /// <summary>
        /// Changes only the enabled state of the channel named by sChannelID.
        /// </summary>
        bool EnabledMsgChannelForIB(string sChannelID, bool bEnabled);

        bool DeleteMsgChannelForIB(string sMsgChannelID);

        bool AppendMsgChannelForIB(string sMsgChannelID, string sChannelName
            , int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType
            , int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType
            , bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression
            , string sChannelProcessors, string sEndPointID, string sResponseChannelID
            , string sExtendProperties, string sDes);
        

        DataSet GetExceptionChannelsForIB();
        
        bool ModifyExceptionChannelForIB(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType
            , int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes);

        bool DeleteExceptionChannelForIB(string sChannelID);

        bool AppendExceptionChannelForIB(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType
            , int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes);

        bool EnabledExceptionChannelForIB(string sChannelID, bool bEnabled);


        /// <summary>
        /// Identifies what to unregister by four name strings rather than IDs.
        /// </summary>
        bool UnRegMsgType(string sEntityTag, string sAppType, string sMsgType, string sAppTag);

        /// <summary>
        /// Origin and target are given by entity, app-type, app-tag and message-type strings, and
        /// the call returns a string.
        /// </summary>
        string SubscibeByNewConsumer(string sMsgChannelID, string sChannelName
            , string sOriginEntity, string sOriginAppType, string sOriginAppTag, string sOriginMsgType
            , string sTargetEntity, string sTargetAppType, string sTargetAppTag, string sTargetMsgType
            , string sFilterExpression, string sExtendProperties);
        /// <summary>
        /// Resolves a schema from entity tag, app-type and message-type strings.
        /// </summary>
        string GetMsgSchemaByMsgEntity(string sEntityTag, string sAppType, string sMsgType);

        /// <summary>
        /// Accepts one sSql string; GetData returns a DataSet and ExecuteNonQuery a bool.
        /// </summary>
        DataSet GetData(string sSql);

        bool ExecuteNonQuery(string sSql);

        /// <summary>
        /// The only ID this takes is appTagID.
        /// </summary>
        bool DeleteMsgTypeForWF(int appTagID);

        bool TerminateMessagePublish( string msgId );

        bool CleanInvalidMessages();

        bool CleanInvalidChannels();

        string GetPubMsgContent( string msgId );

        /// <summary>
        /// The AppTypeLayer argument is the top of a ChildAppType chain, so all nested type levels
        /// arrive in one value; returns a string.
        /// </summary>
        string CreateMsgTypeSQL( bool bCustomize, string msgTypeCategory, string entityTag, string entityName
            , AppTypeLayer appTypeTopLayer, string msgType, string msgTypeName, int msgTypeID );

        /// <summary>
        /// Adds bPlugin and the app tag's details to the same chain input and returns a string.
        /// </summary>
        string CreateAppTagInterfaceSQL( bool bCustomize, bool bPlugin, string entityTag, string entityName
            , AppTypeLayer appTypeTopLayer, string appTag, string appTagName, string appTagExProp
            , int appTagID, string appTagDesc );
    }
}
