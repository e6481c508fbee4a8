/*
 * Sends the text typed by the user through the base sendMessage with the id "USB_0", and builds
 * the reply log from data messages addressed to the PageCommunication target; the erase command
 * resets both the input and the log.
 */
using Device;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Runtime.Remoting;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Threading;
using Arduino;

namespace ChimPhySI.ViewModel
{
    /// <summary>
    /// Console page for the PageCommunication target: it sends typed text and keeps a running log
    /// of the replies.
    /// </summary>
    public class PageCommunicationViewModel : PageBaseViewModel
    {
        public const string MessagePropertyName = "Message";
        public const string ReponseMessagePropertyName = "ReponseMessage";

        private string _message = string.Empty;

        private RelayCommand executeSendMessageImpl;
        /// <summary>
        /// Holds every reply received since the last erase, so the log text is rebuilt from it on
        /// each new line.
        /// </summary>
        private StringBuilder reponseBuilder = new StringBuilder();

        private string _reponseMessage = "";

        public PageCommunicationViewModel() : base(CIBLE.PageCommunication)
        {
        }

        public ICommand SendMessage
        {
            get
            {
                return executeSendMessageImpl;
            }
        }

        /// <summary>
        /// Runs from the base constructor, so both commands exist before any binding reads them.
        /// </summary>
        protected override void initCommands()
        {
            base.initCommands();
            executeSendMessageImpl = new RelayCommand(executeSendMessage);
            executeEffacerDataImpl = new RelayCommand(executeEffacerData);
        }

        /// <summary>
        /// Null or empty input is ignored; after sending, the box is cleared for the next entry.
        /// </summary>
        private void executeSendMessage()
        {
            if (!string.IsNullOrEmpty(Message))
            {
                sendMessage("USB_0", Message);
                Message = string.Empty;
            }
        }

        protected override void executeEffacerData()
        {
            Message = string.Empty;
            // The builder must be cleared as well, otherwise the next reply would bring the old
            // log back.
            reponseBuilder.Clear();
            ReponseMessage = "";
        }

        protected override void traiteMessage(Message message)
        {
        }

        protected override void traiteMessageData(InputItem inputItem)
        {
            // Empty replies are skipped; after the replies "OK" and "42", the log shows "OK" and
            // "42" on separate lines, each ending with a line break.
            if (!string.IsNullOrEmpty(inputItem.Msg))
            {
                reponseBuilder.AppendLine(inputItem.Msg);
                ReponseMessage = reponseBuilder.ToString();
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                Set(ref _message, value);
            }
        }

        public string ReponseMessage
        {
            get
            {
                return _reponseMessage;
            }
            set
            {
                Set(ref _reponseMessage, value);
            }
        }
    }
}
