/*
 * Mirrors IMOMBaseSetting without sessions: the same members with the same names, return types and
 * argument order, minus the trailing sSessionID. The origin and target groups, the caller-chosen
 * string IDs for processors, endpoints and channel templates, and the int results of the other
 * Append methods all carry over unchanged.
 */
using System.Data;

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal
{
    public interface IMOMBaseSettingForClient
    {
        DataSet GetAppSystems();

        bool ModifyAppSystem(int iAppSysID, string sAppSys, string sFriendName, string sDes);

        bool DeleteAppSystem(int iAppSysID);

        int AppendAppSystem(string sAppSys, string sFriendName, string sDes);


        DataSet GetAppTypes(int iAppSysID);

        DataSet GetSubAppTypes(int iParentID, int iAppSysID);

        bool ModifyAppType(int iAppTypeID, string sAppType, string sFriendName, string sDes
            , int iAppSysID);

        bool DeleteAppType(int iAppTypeID);

        int AppendAppType(string sAppType, string sFriendName, string sDes, int iAppSysID);

        /// <summary>
        /// iParentID follows iAppSysID; no other member here sets or changes a type's parent.
        /// </summary>
        int AppendSubAppType(string sAppType, string sFriendName, string sDes, int iAppSysID
            , int iParentID);


        DataSet GetMsgFilters();

        DataSet GetMsgFilter(int iMsgFilterID);

        DataSet GetMsgFilterWithMsgTypeID(int iMsgTypeID);

        bool ModifyMsgFilter(int iMsgFilterID, string sFilterName, string sRuntimeInvokingInfo
            , string sDesigntimeInvokingInfo, string sDes);

        bool DeleteMsgFilter(int iMsgFilterID);

        int AppendMsgFilter(string sFilterName, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo
            , string sDes);


        DataSet GetMsgTypeCategories();

        int AppendMsgTypeCategories(string sName, string sDescription);

        bool ModifyMsgTypeCategories(int iID, string sName, string sDescription);

        bool DeleteMsgTypeCategories(int iID);


        DataSet GetMsgTypes(int iAppTypeID);

        string GetMsgSchema(int iMsgTypeID);

        /// <summary>
        /// The int IDs for filter, app type and category sit after sDes here, while AppendMsgType
        /// orders them app type, category, filter and puts sDes last; a mixed-up call still
        /// compiles and passes IDs in the wrong slots.
        /// </summary>
        bool ModifyMsgType(int iMsgTypeID, string sMsgType, string sFriendName, string sMsgFormatSchema
            , string sDes, int iMsgFilterID, int iAppTypeID, int iMsgTypeCategoryID);

        bool DeleteMsgType(int iMsgTypeID);

        /// <summary>
        /// Removes one filter link from one message type; DeleteMsgFilter instead takes only the
        /// filter ID.
        /// </summary>
        bool DeleteMsgFilterForMsgType(int iMsgTypeID, int iMsgFilterID);

        int AppendMsgType(string sMsgType, string sFriendName, string sSchema, int iAppTypeID
            , int iMsgCategoryID, int iMsgFilterID, string sDes);


        DataSet GetAppTags(int iAppTypeID);

        string GetAppTagName(int iID);

        bool ModifyAppTag(int iAppTagID, string sAppTag, string sFriendName, string sDes
            , int iAppTypeID);

        bool DeleteAppTag(int iAppTagID);

        /// <summary>
        /// Unlike ModifyAppTag, iAppTypeID comes before sDes here.
        /// </summary>
        int AppendAppTag(string sAppTag, string sFriendName, int iAppTypeID, string sDes);


        DataSet GetMsgTypesForAppTag(int iAppTagID);

        DataSet GetMsgTypeForMOMService(int iAppTagID);

        DataSet GetAppTagsForMsgType(int iMsgTypeID);

        /// <summary>
        /// Tag ID first, message-type ID second, for both removing and adding the link.
        /// </summary>
        bool DeleteMsgTypeAndAppTagRelation(int iAppTagID, int iMsgTypeID);

        bool AppendMsgTypeAndAppTagRelation(int iAppTagID, int iMsgTypeID);


        DataSet GetChannelProcessorTypes();

        bool ModifyChannelProcessorType(int iProcessorTypeID, string sProcessorTypeName, string sDes);

        bool DeleteChannelProcessorType(int iProcessorTypeID);

        int AppendChannelProcessorType(string sProcessorTypeName, string sDes);


        DataSet GetChannelProcessors(int iProcessorTypeID);

        /// <summary>
        /// A single processor is fetched by its string ID, while GetChannelProcessors filters by
        /// the int processor-type ID.
        /// </summary>
        DataSet GetChannelProcessor(string sID);

        bool ModifyChannelProcessor(string sProcessorID, string sProcessorName, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo
           , string sDesigntimeArgs, string sDes);

        bool DeleteChannelProcessor(string sProcessorID);

        /// <summary>
        /// The caller picks sProcessorID; the type ID is given only at creation.
        /// </summary>
        bool AppendChannelProcessor(string sProcessorID, string sProcessorName, int iProcessorTypeID, string sRuntimeInvokingInfo
            , string sDesigntimeInvokingInfo, string sDesigntimeArgs, string sDes);


        DataSet GetProtocols();

        /// <summary>
        /// The int iID selects the protocol row, and sProtocolID is the string value endpoints
        /// refer to.
        /// </summary>
        bool ModifyProtocol(int iID, string sProtocolID, string sFriendName, string sPARTInvokingInfo, string sPADTInvokingInfo
            , string sDes);

        int AppendProtocol(string sProtocolID, string sFriendName, string sPARTInvokingInfo, string sPADTInvokingInfo, string sDes);

        bool DeleteProtocol(int iID);

        /// <summary>
        /// Endpoints are filtered by a free-form sCondition string rather than typed keys.
        /// </summary>
        DataSet GetAppEndPoints(string sCondition);

        bool ModifyAppEndPoint(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams
            , string sProtocolID, string sDes);

        bool AppendAppEndPoint(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams
            , string sProtocolID, string sDes);

        bool DeleteAppEndPoint(string sEndPointID);


        DataSet GetMsgChannelTemplates();

        DataSet GetMsgChannelTemplate(string sMsgChannelID);

        /// <summary>
        /// Origin and target each take four int IDs in system, type, tag, message-type order,
        /// followed by the subscription and response flags, filter ID and expression, then string
        /// processor, endpoint and response-channel values.
        /// </summary>
        bool ModifyMsgChannelTemplate(string sMsgChannelID, string sChannelName
            , int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType
            , int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType
            , bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression
            , string sChannelProcessors, string sEndPointID, string sResponseChannelID, string sDes);

        bool DeleteMsgChannelTemplate(string sMsgChannelID);

        /// <summary>
        /// Same arguments and order as ModifyMsgChannelTemplate.
        /// </summary>
        bool AppendMsgChannelTemplate(string sMsgChannelID, string sChannelName
            , int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType
            , int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType
            , bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression
            , string sChannelProcessors, string sEndPointID, string sResponseChannelID, string sDes);



        DataSet GetExceptionChannelTemplates();

        /// <summary>
        /// Only the origin group and endpoint apply to exception channel templates.
        /// </summary>
        bool ModifyExceptionChannelTemplate(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType
            , int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes);

        bool DeleteExceptionChannelTemplate(string sChannelID);

        bool AppendExceptionChannelTemplate(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType
            , int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes);

    }
}
