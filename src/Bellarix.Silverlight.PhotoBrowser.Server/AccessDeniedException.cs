/*
 * Exception for refused access; both constructors put a fixed "Access was denied" text before any
 * message.
 */
using System;

namespace Bellarix.Silverlight.PhotoBrowser.Server
{
    [Serializable]
    public class AccessDeniedException : Exception
    {
        public AccessDeniedException() : base("Access was denied")
        {
        }

        public AccessDeniedException(string message) : base("Access was denied: " + message)
        {
        }
    }
}
