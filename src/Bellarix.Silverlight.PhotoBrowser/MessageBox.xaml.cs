/*
 * Builds a dialog in code that does not block. Show fills the generated text blocks and buttons,
 * opens a new Popup holding the box and returns at once, so a caller learns the answer only
 * through Closed or Result. Close acts only while the popup is open, so each shown box records one
 * result and raises Closed at most once.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Bellarix.Silverlight.PhotoBrowser {
    /// <summary>
    /// The client's own message box: a popup with a title, a message and the buttons that
    /// MessageBoxButtons names (their text from DialogResources). A button closes it with its
    /// MessageBoxResult and raises Closed; the open ones are the open popups of VisualTreeHelper.
    /// </summary>
    public partial class MessageBox : UserControl {
        private Popup popup;

        public MessageBox() {
            InitializeComponent();
        }

        public event MessageBoxClosedEventHandler Closed;

        public string Title { get { return TitleTextBlock.Text; } }

        public string Message { get { return MessageTextBlock.Text; } }

        public MessageBoxButtons Buttons { get; private set; }

        public MessageBoxResult Result { get; private set; }

        public static MessageBox Show(string title, string message, MessageBoxButtons buttons) {
            MessageBox box = new MessageBox();
            box.TitleTextBlock.Text = title;
            box.MessageTextBlock.Text = message;
            box.Buttons = buttons;
            // YesNo shows Yes and No, and any other value shows one OK button. With None both
            // buttons collapse, so the box can only be shut from code through Close.
            box.Button1.Content = buttons == MessageBoxButtons.YesNo ? DialogResources.MessageBox_Yes : DialogResources.MessageBox_Ok;
            box.Button2.Content = DialogResources.MessageBox_No;
            box.Button1.Visibility = buttons == MessageBoxButtons.None ? Visibility.Collapsed : Visibility.Visible;
            box.Button2.Visibility = buttons == MessageBoxButtons.YesNo ? Visibility.Visible : Visibility.Collapsed;
            // The popup is created only here, so a box built with the constructor alone never
            // opens and its Close does nothing.
            box.popup = new Popup() { Child = box };
            box.popup.IsOpen = true;
            return box;
        }

        /// <summary>
        /// Returns early when the box was never shown or is already closed, so a second click or
        /// call changes no result. Clearing Child detaches the box from the popup.
        /// </summary>
        public void Close(MessageBoxResult result) {
            if (popup == null || !popup.IsOpen)
                return;
            Result = result;
            popup.IsOpen = false;
            popup.Child = null;
            if (Closed != null)
                Closed(this, new MessageBoxClosedEventArgs(result));
        }

        /// <summary>
        /// Button1 means Yes in a YesNo box and Ok otherwise, matching the text Show gave it.
        /// </summary>
        private void Button1_Click(object sender, RoutedEventArgs e) {
            Close(Buttons == MessageBoxButtons.YesNo ? MessageBoxResult.Yes : MessageBoxResult.Ok);
        }

        private void Button2_Click(object sender, RoutedEventArgs e) {
            Close(MessageBoxResult.No);
        }
    }
}
