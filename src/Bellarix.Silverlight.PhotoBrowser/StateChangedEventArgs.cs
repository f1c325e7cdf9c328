/*
 * Carries two UploadPanelState values for a routed notification: the state being left and the
 * state now in effect. Both are fixed when the object is built and can only be read afterward.
 */
namespace Bellarix.Silverlight.PhotoBrowser
{
    using System.Windows;

    public class StateChangedEventArgs : RoutedEventArgs
    {
        private UploadPanelState previousState;
        private UploadPanelState currentState;

        public StateChangedEventArgs(UploadPanelState previousState, UploadPanelState currentState)
        {
            this.previousState = previousState;
            this.currentState = currentState;
        }

        public UploadPanelState PreviousState { get { return this.previousState; } }
        public UploadPanelState CurrentState { get { return this.currentState; } }
    }
}
