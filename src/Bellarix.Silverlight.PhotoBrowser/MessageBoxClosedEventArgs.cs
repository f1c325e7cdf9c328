/*
 * Carries a closed message box's result and an optional caller-supplied object to event handlers;
 * both are set once in a constructor and only read afterwards.
 */
using System;

namespace Bellarix.Silverlight.PhotoBrowser
{
    public class MessageBoxClosedEventArgs : EventArgs
    {
        private object userData;

        private MessageBoxResult result;

        /// <summary>
        /// Passes null, so UserData returns null for this form.
        /// </summary>
        public MessageBoxClosedEventArgs(MessageBoxResult result) : this(result, null)
        {
        }

        public MessageBoxClosedEventArgs(MessageBoxResult result, Object userData)
        {
            this.result = result;
            this.userData = userData;
        }

        public Object UserData
        {
            get { return this.userData; }
        }

        public MessageBoxResult Result
        {
            get { return this.result; }
        }
    }
}
