/*
 * Raised when permission data is inconsistent, for example when one module is listed more than
 * once among the allow and deny masks.
 */
using System;

namespace DynamicPermissions.DynamicPermissions
{
    public class DynamicPermissionException: Exception
    {
        public DynamicPermissionException() : base() {}
        public DynamicPermissionException(string message) : base(message) {}
        public DynamicPermissionException(string message, Exception inner) : base(message, inner) {}
    }  
}
