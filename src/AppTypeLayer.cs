/*
 * Serializable singly linked chain of application-type levels, each pointing to its child.
 */
using System;

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal
{
    [Serializable]
    public class AppTypeLayer
    {
        public string AppType;
        public string AppTypeName;
        public AppTypeLayer ChildAppType;
    }
}
