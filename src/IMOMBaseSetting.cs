/*
 * Declares the session-based administration contract for the portal's reference data. It covers
 * application systems and their nested application types, message filters, message-type
 * categories, and message types with schemas. It also covers application tags and their
 * many-to-many links to message types, channel processor types and processors, protocols,
 * endpoints, and message and exception channel templates. Every member ends with an sSessionID
 * argument. Append methods for records keyed by one int ID return an int, while processors,
 * endpoints and channel templates take a caller-chosen string ID and their Append methods return
 * bool.
 */
using System.Data;

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal
{
    /// <summary>
    /// Each Modify and Delete returns bool, and each Get returns a DataSet except GetMsgSchema and
    /// GetAppTagName, which return a single string.
    /// </summary>
    public interface IMOMBaseSetting
    {
        DataSet GetAppSystems(string sSessionID);

        bool ModifyAppSystem(int iAppSysID, string sAppSys, string sFriendName, string sDes, string sSessionID);

        bool DeleteAppSystem(int iAppSysID, string sSessionID);

        int AppendAppSystem(string sAppSys, string sFriendName, string sDes, string sSessionID);


        DataSet GetAppTypes(int iAppSysID, string sSessionID);

        /// <summary>
        /// Takes iParentID as well as iAppSysID, so application types nest under a parent inside
        /// one system.
        /// </summary>
        DataSet GetSubAppTypes(int iParentID, int iAppSysID, string sSessionID);

        bool ModifyAppType(int iAppTypeID, string sAppType, string sFriendName, string sDes
            , int iAppSysID, string sSessionID);

        bool DeleteAppType(int iAppTypeID, string sSessionID);

        int AppendAppType(string sAppType, string sFriendName, string sDes, int iAppSysID, string sSessionID);

        /// <summary>
        /// The only creator here that takes iParentID; ModifyAppType has no parent argument, so
        /// this contract cannot move a type to another parent.
        /// </summary>
        int AppendSubAppType(string sAppType, string sFriendName, string sDes, int iAppSysID
            , int iParentID, string sSessionID);


        DataSet GetMsgFilters(string sSessionID);

        DataSet GetMsgFilter(int iMsgFilterID, string sSessionID);

        DataSet GetMsgFilterWithMsgTypeID(int iMsgTypeID, string sSessionID);

        bool ModifyMsgFilter(int iMsgFilterID, string sFilterName, string sRuntimeInvokingInfo
            , string sDesigntimeInvokingInfo, string sDes, string sSessionID);

        bool DeleteMsgFilter(int iMsgFilterID, string sSessionID);

        int AppendMsgFilter(string sFilterName, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo
            , string sDes, string sSessionID);


        DataSet GetMsgTypeCategories(string sSessionID);

        int AppendMsgTypeCategories(string sName, string sDescription, string sSessionID);

        bool ModifyMsgTypeCategories(int iID, string sName, string sDescription, string sSessionID);

        bool DeleteMsgTypeCategories(int iID, string sSessionID);


        DataSet GetMsgTypes(int iAppTypeID, string sSessionID);

        string GetMsgSchema(int iMsgTypeID, string sSessionID);

        /// <summary>
        /// Argument order differs from AppendMsgType: here sDes precedes iMsgFilterID, iAppTypeID
        /// and iMsgTypeCategoryID, while AppendMsgType takes app type, category and filter IDs and
        /// then sDes; the three IDs are all int, so a call with them mixed up still compiles.
        /// </summary>
        bool ModifyMsgType(int iMsgTypeID, string sMsgType, string sFriendName, string sMsgFormatSchema
            , string sDes, int iMsgFilterID, int iAppTypeID, int iMsgTypeCategoryID, string sSessionID);

        bool DeleteMsgType(int iMsgTypeID, string sSessionID);

        /// <summary>
        /// Unlinks a filter from one message type by the pair of IDs, unlike DeleteMsgFilter, which
        /// takes only the filter ID.
        /// </summary>
        bool DeleteMsgFilterForMsgType(int iMsgTypeID, int iMsgFilterID, string sSessionID);

        int AppendMsgType(string sMsgType, string sFriendName, string sSchema, int iAppTypeID
            , int iMsgCategoryID, int iMsgFilterID, string sDes, string sSessionID);


        DataSet GetAppTags(int iAppTypeID, string sSessionID);

        string GetAppTagName(int iID, string sSessionID);

        bool ModifyAppTag(int iAppTagID, string sAppTag, string sFriendName, string sDes
            , int iAppTypeID, string sSessionID);

        bool DeleteAppTag(int iAppTagID, string sSessionID);

        /// <summary>
        /// iAppTypeID precedes sDes here but follows it in ModifyAppTag.
        /// </summary>
        int AppendAppTag(string sAppTag, string sFriendName, int iAppTypeID, string sDes, string sSessionID);


        DataSet GetMsgTypesForAppTag(int iAppTagID, string sSessionID);

        DataSet GetMsgTypeForMOMService(int iAppTagID, string sSessionID);

        DataSet GetAppTagsForMsgType(int iMsgTypeID, string sSessionID);

        /// <summary>
        /// Both relation calls take the tag ID first and the message-type ID second; both are int,
        /// so reversing them compiles.
        /// </summary>
        bool DeleteMsgTypeAndAppTagRelation(int iAppTagID, int iMsgTypeID, string sSessionID);

        bool AppendMsgTypeAndAppTagRelation(int iAppTagID, int iMsgTypeID, string sSessionID);


        DataSet GetChannelProcessorTypes(string sSessionID);

        bool ModifyChannelProcessorType(int iProcessorTypeID, string sProcessorTypeName, string sDes, string sSessionID);

        bool DeleteChannelProcessorType(int iProcessorTypeID, string sSessionID);

        int AppendChannelProcessorType(string sProcessorTypeName, string sDes, string sSessionID);


        DataSet GetChannelProcessors(int iProcessorTypeID, string sSessionID);

        DataSet GetChannelProcessor(string sID, string sSessionID);

        bool ModifyChannelProcessor(string sProcessorID, string sProcessorName, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo
           , string sDesigntimeArgs, string sDes, string sSessionID);

        bool DeleteChannelProcessor(string sProcessorID, string sSessionID);

        /// <summary>
        /// The caller supplies the string processor ID, and iProcessorTypeID is set only here,
        /// since ModifyChannelProcessor takes no type ID.
        /// </summary>
        bool AppendChannelProcessor(string sProcessorID, string sProcessorName, int iProcessorTypeID, string sRuntimeInvokingInfo
            , string sDesigntimeInvokingInfo, string sDesigntimeArgs, string sDes, string sSessionID);


        DataSet GetProtocols(string sSessionID);

        /// <summary>
        /// Protocols carry both an int iID, used by modify and delete, and a string sProtocolID,
        /// the same kind of value endpoints receive as sProtocolID.
        /// </summary>
        bool ModifyProtocol(int iID, string sProtocolID, string sFriendName, string sPARTInvokingInfo, string sPADTInvokingInfo
            , string sDes, string sSessionID);

        int AppendProtocol(string sProtocolID, string sFriendName, string sPARTInvokingInfo, string sPADTInvokingInfo, string sDes, string sSessionID);

        bool DeleteProtocol(int iID, string sSessionID);


        DataSet GetAppEndPoints(string sCondition, string sSessionID);

        /// <summary>
        /// Ties an int app-tag ID to a string protocol ID, with address and protocol parameters
        /// passed as plain strings.
        /// </summary>
        bool ModifyAppEndPoint(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams
            , string sProtocolID, string sDes, string sSessionID);

        bool AppendAppEndPoint(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams
            , string sProtocolID, string sDes, string sSessionID);

        bool DeleteAppEndPoint(string sEndPointID, string sSessionID);

        DataSet GetMsgChannelTemplates(string sSessionID);

        DataSet GetMsgChannelTemplate(string sMsgChannelID, string sSessionID);

        /// <summary>
        /// Arguments come in an origin group and a target group of system, type, tag and
        /// message-type IDs, then two independent flags, a filter ID with its expression, and
        /// string processor, endpoint and response-channel values.
        /// </summary>
        bool ModifyMsgChannelTemplate(string sMsgChannelID, string sChannelName
            , int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType
            , int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType
            , bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression
            , string sChannelProcessors, string sEndPointID, string sResponseChannelID, string sDes
            , string sSessionID);

        bool DeleteMsgChannelTemplate(string sMsgChannelID, string sSessionID);

        /// <summary>
        /// Takes exactly the arguments of ModifyMsgChannelTemplate in the same order.
        /// </summary>
        bool AppendMsgChannelTemplate(string sMsgChannelID, string sChannelName
            , int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType
            , int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType
            , bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression
            , string sChannelProcessors, string sEndPointID, string sResponseChannelID, string sDes
            , string sSessionID);



        DataSet GetExceptionChannelTemplates(string sSessionID);

        /// <summary>
        /// Exception channel templates carry only the origin group and an endpoint, with no target,
        /// filter or processor arguments.
        /// </summary>
        bool ModifyExceptionChannelTemplate(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType
            , int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes, string sSessionID);

        bool DeleteExceptionChannelTemplate(string sChannelID, string sSessionID);

        bool AppendExceptionChannelTemplate(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType
            , int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes, string sSessionID);

    }
}
