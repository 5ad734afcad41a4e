/*
 * Collects or checks the methods a type declares, together with the methods it inherits from its
 * supertypes, by browsing the server's address space through its internal client. Each recursive
 * helper browses a type's forward HasComponent references to Method nodes. It keeps only the
 * methods that have exactly one HasModellingRule reference, pointing to Mandatory or Optional. It
 * then moves on to the supertype from the type manager. The public methods seed a result list or
 * flag, and the matching recursive helper fills it in. The walk ends at a type with no supertype
 * or after twenty levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    internal static class AddressspaceUtils
    {
        /// <summary>
        /// Returns browse names in the order they are found, with the starting type's methods first
        /// and then each ancestor's in turn; an unknown or method-less type yields an empty list.
        /// </summary>
        public static IList<QualifiedName> GetMethodNamesOfType(ServerManager server, NodeId typeId)
        {
            List<QualifiedName> references = new List<QualifiedName>();
            GetMethodsOfTypeRec(server, typeId, references);
            return references;
        }

        /// <summary>
        /// The shared references list is both the result and the duplicate filter, so one list
        /// instance must be threaded through every level.
        /// </summary>
        private static void GetMethodsOfTypeRec(ServerManager server, NodeId currentTypeId, IList<QualifiedName> references, int recursionCounter = 0)
        {
            // Starting at 0, levels 0 through 19 are browsed: the start type plus at most 19
            // ancestors, and anything above is silently ignored.
            if(recursionCounter == 20) // to avoid endless loop because of ModellingRule cycles
            {
                return;
            }

            // get methoddescriptions of current type
            ServerInternalClient client = server.InternalClient;
            RequestContext context = server.DefaultRequestContext;
            BrowseDescription bd = new BrowseDescription();
            bd.NodeId = currentTypeId;
            bd.ReferenceTypeId = ReferenceTypeIds.HasComponent;
            // IncludeSubtypes also matches references whose type derives from HasComponent, and
            // the mask limits results to Method nodes.
            bd.IncludeSubtypes = true;
            bd.NodeClassMask = (uint)NodeClass.Method;
            bd.BrowseDirection = BrowseDirection.Forward;
            foreach(ReferenceDescription methodReference in client.Browse(context, null, bd))
            {
                // A name already collected from a subtype hides a same-named supertype method, but
                // only if the subtype's method passed the modelling-rule check below.
                if(references.Contains(methodReference.BrowseName))
                {
                    continue;
                }
                
                List<ReferenceDescription> methodModellingRule = server.InternalClient.Browse(
                    server.DefaultRequestContext, 
                    null, 
                    new BrowseDescription { NodeId = (NodeId)methodReference.NodeId, ReferenceTypeId = ReferenceTypeIds.HasModellingRule, BrowseDirection = BrowseDirection.Forward });

                // Methods with no modelling rule, or with more than one, are not treated as
                // instance members and are skipped.
                if(methodModellingRule.Count != 1)
                {
                    continue;
                }

                NodeId modellingRuleNodeId = (NodeId)methodModellingRule[0].NodeId;

                // Any other modelling-rule target leaves the method out of the result.
                if(modellingRuleNodeId == ObjectIds.ModellingRule_Mandatory || modellingRuleNodeId == ObjectIds.ModellingRule_Optional)
                {
                    references.Add(methodReference.BrowseName);
                }
            }
            // recursive call to get super type
            NodeId superType = server.TypeManager.FindSuperType(currentTypeId);
            // A null supertype marks the top of the hierarchy and ends the walk.
            if (superType == null)
            {
                return;
            }
            GetMethodsOfTypeRec(server, superType, references, recursionCounter + 1);
        }
        
        public static bool HasMethod(ServerManager server, NodeId typeId, QualifiedName methodName)
        {
            // Stays false unless a recursive level finds a qualifying method; the depth cap can
            // also leave it false.
            bool ret = false;
            HasMethodRec(server, typeId, methodName, ref ret);
            return ret;
        }

        /// <summary>
        /// Matches by browse name, so a method declared on any ancestor under the same qualified
        /// name counts.
        /// </summary>
        private static void HasMethodRec(ServerManager server, NodeId currentTypeId, QualifiedName methodName, ref bool ret, int recursionCounter = 0)
        {
            if (recursionCounter == 20) // to avoid endless loop because of ModellingRule cycles
            {
                return;
            }

            // get methoddescriptions of current type
            ServerInternalClient client = server.InternalClient;
            RequestContext context = server.DefaultRequestContext;
            BrowseDescription bd = new BrowseDescription();
            bd.NodeId = currentTypeId;
            bd.ReferenceTypeId = ReferenceTypeIds.HasComponent;
            bd.IncludeSubtypes = true;
            bd.NodeClassMask = (uint)NodeClass.Method;
            bd.BrowseDirection = BrowseDirection.Forward;
            foreach (ReferenceDescription methodReference in client.Browse(context, null, bd))
            {
                // Non-matching names are skipped before the extra modelling-rule browse, so only
                // candidates cost a second round trip.
                if(methodReference.BrowseName != methodName)
                {
                    continue;
                }

                List<ReferenceDescription> methodModellingRule = server.InternalClient.Browse(
                    server.DefaultRequestContext,
                    null,
                    new BrowseDescription { NodeId = (NodeId)methodReference.NodeId, ReferenceTypeId = ReferenceTypeIds.HasModellingRule, BrowseDirection = BrowseDirection.Forward });

                if (methodModellingRule.Count != 1)
                {
                    continue;
                }

                NodeId modellingRuleNodeId = (NodeId)methodModellingRule[0].NodeId;

                if (modellingRuleNodeId == ObjectIds.ModellingRule_Mandatory || modellingRuleNodeId == ObjectIds.ModellingRule_Optional)
                {
                    // Returning here also skips the supertype recursion, so the first qualifying
                    // match stops the whole walk.
                    ret = true;
                    return;
                }
            }
            // recursive call to get super type
            NodeId superType = server.TypeManager.FindSuperType(currentTypeId);
            if (superType == null)
            {
                return;
            }
            HasMethodRec(server, superType, methodName, ref ret, recursionCounter + 1);
        }

        /// <summary>
        /// Same search as the name overload, but matches the exact method node instead of its
        /// browse name.
        /// </summary>
        public static bool HasMethod(ServerManager server, NodeId typeId, NodeId methodId)
        {
            bool ret = false;
            HasMethodRec(server, typeId, methodId, ref ret);
            return ret;
        }

        /// <summary>
        /// A method inherited from a supertype is found only when methodId is the node declared on
        /// that supertype, because node identity rather than name is compared.
        /// </summary>
        private static void HasMethodRec(ServerManager server, NodeId currentTypeId, NodeId methodId, ref bool ret, int recursionCounter = 0)
        {
            if (recursionCounter == 20) // to avoid endless loop because of ModellingRule cycles
            {
                return;
            }

            // get methoddescriptions of current type
            ServerInternalClient client = server.InternalClient;
            RequestContext context = server.DefaultRequestContext;
            BrowseDescription bd = new BrowseDescription();
            bd.NodeId = currentTypeId;
            bd.ReferenceTypeId = ReferenceTypeIds.HasComponent;
            bd.IncludeSubtypes = true;
            bd.NodeClassMask = (uint)NodeClass.Method;
            bd.BrowseDirection = BrowseDirection.Forward;
            foreach (ReferenceDescription methodReference in client.Browse(context, null, bd))
            {
                // The reference target is cast to a NodeId before comparing, so only a reference
                // whose target is this exact node matches.
                if (!((NodeId)methodReference.NodeId == methodId))
                {
                    continue;
                }

                List<ReferenceDescription> methodModellingRule = server.InternalClient.Browse(
                    server.DefaultRequestContext,
                    null,
                    new BrowseDescription { NodeId = (NodeId)methodReference.NodeId, ReferenceTypeId = ReferenceTypeIds.HasModellingRule, BrowseDirection = BrowseDirection.Forward });

                if (methodModellingRule.Count != 1)
                {
                    continue;
                }

                NodeId modellingRuleNodeId = (NodeId)methodModellingRule[0].NodeId;

                if (modellingRuleNodeId == ObjectIds.ModellingRule_Mandatory || modellingRuleNodeId == ObjectIds.ModellingRule_Optional)
                {
                    ret = true;
                    return;
                }
            }
            // recursive call to get super type
            NodeId superType = server.TypeManager.FindSuperType(currentTypeId);
            if (superType == null)
            {
                return;
            }
            HasMethodRec(server, superType, methodId, ref ret, recursionCounter + 1);
        }
    }
}
