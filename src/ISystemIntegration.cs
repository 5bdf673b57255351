/*
 * Declares the session-based contract for IB entities and, per entity, application types, filters,
 * message types, tags, endpoints, and message and exception channels. Several of these add an
 * sExtendProperties string to the matching base-setting operation. Message types and tags also
 * take a bCustomize flag, and both channel kinds can be switched on and off through Enabled
 * methods. A further group identifies items by string names instead of IDs. The last members take
 * an sSql string, a message ID or an AppTypeLayer chain, and every member ends with sSessionID.
 */
using System.Data;

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal
{
    public interface ISystemIntegration
    {
        DataSet GetIBEntities(string sSessionID);

        /// <summary>
        /// Takes no app-system arguments, so the system given to AppendIBEntity is not changed
        /// through this method.
        /// </summary>
        bool ModifyIBEntity(int iEntityID, string sEntityTag, string sFriendName, string sExtendProperties, string sDes
            , string sSessionID);

        bool DeleteIBEntity(int iEntityID, string sSessionID);

        /// <summary>
        /// Takes an app-system name and friendly name besides the entity's own and yields two
        /// integers: the int result and iAppSysID through the out argument, which sits between
        /// sExtendProperties and sDes, so callers must write out at that position.
        /// </summary>
        int AppendIBEntity(string sEntityTag, string sFriendName, string sAppSys, string sFriendNameForAppSys
            , string sExtendProperties, out int iAppSysID, string sDes, string sSessionID);


        DataSet GetAppTypesForIB(int iAppSysID, string sSessionID);

        DataSet GetSubAppTypesForIB(int iParentID, int iAppSysID, string sSessionID);

        bool ModifyAppTypeForIB(int iAppTypeID, string sAppType, string sFriendName, string sExtendProperties
            , string sDes, int iAppSysID, string sSessionID);

        bool DeleteAppTypeForIB(int iAppTypeID, string sSessionID);

        int AppendAppTypeForIB(string sAppType, string sFriendName, string sExtendProperties
            , string sDes, int iAppSysID, string sSessionID);

        /// <summary>
        /// Like AppendAppTypeForIB with iParentID added after iAppSysID; ModifyAppTypeForIB takes
        /// no parent.
        /// </summary>
        int AppendSubAppTypeForIB(string sAppType, string sFriendName, string sExtendProperties
            , string sDes, int iAppSysID, int iParentID, string sSessionID);


        DataSet GetMsgFilterForIB(int iMsgFilterID, string sSessionID);

        DataSet GetMsgFilterWithMsgTypeIDForIB(int iMsgTypeID, string sSessionID);

        bool ModifyMsgFilterForIB(int iMsgFilterID, string sFilterName, string sRuntimeInvokingInfo
            , string sDesigntimeInvokingInfo, string sDes, string sSessionID);

        bool DeleteMsgFilterForIB(int iMsgFilterID, string sSessionID);

        int AppendMsgFilterForIB(string sFilterName, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo
            , string sDes, string sSessionID);


        DataSet GetMsgTypesForIB(int iAppTypeID, string sSessionID);

        string GetMsgSchemaForIB(int iMsgTypeID, string sSessionID);

        /// <summary>
        /// Reaches a schema from an app-tag ID rather than a message-type ID, returning it as a
        /// string.
        /// </summary>
        string GetMsgSchemaForIBByAppTagID(int iAppTagID, string sSessionID);

        string GetMsgTypeExPropertiesForIB(int iMsgTypeID, string sSessionID);

        /// <summary>
        /// Same message-type key and string result as GetMsgTypeExPropertiesForIB, narrowed by an
        /// extra sKey string.
        /// </summary>
        string GetMsgTypeExPropertyForIB(int iMsgTypeID, string sKey, string sSessionID);

        bool ModifyMsgSchemaForIB(int iMsgTypeID, string sMsgSchema, string sSessionID);

        /// <summary>
        /// bCustomize leads, ahead of the message-type ID; sDes sits before the three int IDs here
        /// but last in AppendMsgTypeForIB.
        /// </summary>
        bool ModifyMsgTypeForIB(bool bCustomize, int iMsgTypeID, string sMsgType, string sFriendName, string sMsgFormatSchema
            , string sExtendProperties, string sDes, int iMsgFilterID, int iAppTypeID, int iMsgTypeCategoryID, string sSessionID);

        bool DeleteMsgTypeForIB(int iMsgTypeID, string sSessionID);

        bool DeleteMsgFilterForMsgTypeForIB(int iMsgTypeID, int iMsgFilterID, string sSessionID);

        int AppendMsgTypeForIB(bool bCustomize, string sMsgType, string sFriendName, string sSchema
            , string sExtendProperties, int iAppTypeID, int iMsgCategoryID, int iMsgFilterID
            , string sDes, string sSessionID);


        DataSet GetAppTagsForIB(int iAppTypeID, string sSessionID);

        string GetAppTagNameForIB(int iID, string sSessionID);

        /// <summary>
        /// sExtendProperties precedes sDes, and iAppTypeID comes last here but before sDes in
        /// AppendAppTagForIB.
        /// </summary>
        bool ModifyAppTagForIB(bool bCustomize, int iAppTagID, string sAppTag, string sFriendName
            , string sExtendProperties, string sDes, int iAppTypeID, string sSessionID);

        bool DeleteAppTagForIB(int iAppTagID, string sSessionID);

        int AppendAppTagForIB(bool bCustomize, string sAppTag, string sFriendName, string sExtendProperties
            , int iAppTypeID, string sDes, string sSessionID);


        DataSet GetMsgTypesForAppTagForIB(int iAppTagID, string sSessionID);

        DataSet GetAppTagsForMsgTypeForIB(int iMsgTypeID, string sSessionID);

        bool DeleteMsgTypeAndAppTagRelationForIB(int iAppTagID, int iMsgTypeID, string sSessionID);

        bool AppendMsgTypeAndAppTagRelationForIB(int iAppTagID, int iMsgTypeID, string sSessionID);


        DataSet GetAppEndPointsForIB(string sCondition, string sSessionID);

        bool ModifyAppEndPointForIB(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams
            , string sProtocolID, string sDes, string sSessionID);

        bool AppendAppEndPointForIB(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams
            , string sProtocolID, string sDes, string sSessionID);

        bool DeleteAppEndPointForIB(string sEndPointID, string sSessionID);


        DataSet GetMsgChannelsForIB(string sSessionID);

        DataSet GetMsgChannelForIB(string sMsgChannelID, string sSessionID);

        /// <summary>
        /// Same sequence as ModifyMsgChannelTemplate with sExtendProperties inserted before sDes;
        /// AppendMsgChannelForIB takes exactly this sequence too.
        /// </summary>
        bool ModifyMsgChannelForIB(string sMsgChannelID, string sChannelName
            ,int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType
            , int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType
            , bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression
            , string sChannelProcessors, string sEndPointID, string sResponseChannelID
            , string sExtendProperties, string sDes, string sSessionID);

        /// <summary>
        /// Switches a channel on or off by its string ID and bEnabled, without resending its other
        /// fields.
        /// </summary>
        bool EnabledMsgChannelForIB(string sChannelID, bool bEnabled, string sSessionID);

        bool DeleteMsgChannelForIB(string sMsgChannelID, string sSessionID);

        bool AppendMsgChannelForIB(string sMsgChannelID, string sChannelName
            , int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType
            , int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType
            , bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression
            , string sChannelProcessors, string sEndPointID, string sResponseChannelID
            , string sExtendProperties, string sDes, string sSessionID);
        


        DataSet GetExceptionChannelsForIB(string sSessionID);

        bool ModifyExceptionChannelForIB(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType
            , int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes, string sSessionID);

        bool DeleteExceptionChannelForIB(string sChannelID, string sSessionID);

        bool AppendExceptionChannelForIB(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType
            , int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes, string sSessionID);

        bool EnabledExceptionChannelForIB(string sChannelID, bool bEnabled, string sSessionID);


        /// <summary>
        /// Names the registration by entity tag, app-type, message-type and app-tag strings instead
        /// of int IDs.
        /// </summary>
        bool UnRegMsgType(string sEntityTag, string sAppType, string sMsgType, string sAppTag, string sSessionID);

        /// <summary>
        /// Origin and target each come as four strings (entity, app type, app tag, message type),
        /// followed by a filter expression and extended properties; the result is a string, not a
        /// bool.
        /// </summary>
        string SubscibeByNewConsumer(string sMsgChannelID, string sChannelName
            , string sOriginEntity, string sOriginAppType, string sOriginAppTag, string sOriginMsgType
            , string sTargetEntity, string sTargetAppType, string sTargetAppTag, string sTargetMsgType
            , string sFilterExpression, string sExtendProperties, string sSessionID);

        string GetMsgSchemaByMsgEntity(string sEntityTag, string sAppType, string sMsgType, string sSessionID);

        /// <summary>
        /// GetData returns a DataSet for the sSql string, while ExecuteNonQuery reports only a bool
        /// for it.
        /// </summary>
        DataSet GetData(string sSql, string sSessionID);

        bool ExecuteNonQuery(string sSql, string sSessionID);

        /// <summary>
        /// The only ID this takes is appTagID.
        /// </summary>
        bool DeleteMsgTypeForWF(int appTagID, string sSessionID);

        /// <summary>
        /// Message-level calls take a string msgId; this one returns bool, and GetPubMsgContent
        /// returns the content as a string.
        /// </summary>
        bool TerminateMessagePublish( string msgId, string sSessionID );

        bool CleanInvalidMessages( string sSessionID );

        bool CleanInvalidChannels( string sSessionID );

        string GetPubMsgContent( string msgId, string sSessionID );

        /// <summary>
        /// Receives the top AppTypeLayer, whose ChildAppType links carry every nested type level in
        /// one argument, along with the category, entity and message-type names and ID, and returns
        /// a string.
        /// </summary>
        string CreateMsgTypeSQL( bool bCustomize, string msgTypeCategory, string entityTag, string entityName
            , AppTypeLayer appTypeTopLayer, string msgType, string msgTypeName, int msgTypeID, string sSessionID );

        /// <summary>
        /// Takes the same AppTypeLayer input, plus bPlugin next to bCustomize and the app tag's
        /// name, extended properties, ID and description, and returns a string.
        /// </summary>
        string CreateAppTagInterfaceSQL( bool bCustomize, bool bPlugin, string entityTag, string entityName
            , AppTypeLayer appTypeTopLayer, string appTag, string appTagName, string appTagExProp
            , int appTagID, string appTagDesc, string sSessionID );
    }
}
