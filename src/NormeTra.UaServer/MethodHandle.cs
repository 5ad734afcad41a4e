/*
 * Names the method that a call asks for. The dispatchers of the models choose the handler's method
 * by MethodDeclarationId, the method's declaration on the object's type.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public class MethodHandle
    {
        /// <summary>
        /// The id of the method's declaration on the type, for example MethodIds.FileType_Open.
        /// </summary>
        public NodeId MethodDeclarationId { get; set; }
    }
}
