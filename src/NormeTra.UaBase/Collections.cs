/*
 * The list types of the standard.
 */
using System.Collections.Generic;

namespace NormeTra.UaBase
{
    /// <summary>
    /// These lists add no members to List&lt;T&gt;; they only give each standard list a type of its
    /// own.
    /// </summary>
    public class StatusCodeCollection : List<StatusCode>
    {
    }

    public class VariantCollection : List<Variant>
    {
    }

    public class RolePermissionTypeCollection : List<RolePermissionType>
    {
    }

    public class XVTypeCollection : List<XVType>
    {
    }
}
