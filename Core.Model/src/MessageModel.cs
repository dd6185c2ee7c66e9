/*
 * Carries a typed message with a numeric code and its text, and declares the MessageType enum it
 * uses.
 */
namespace Core.Model
{
    public class MessageModel
    {
        public MessageType MessageType { get; set; } // 0=private, 1=public
        public int Code { get; set; } // identificativo errore
        public string Message { get; set; } // descrizione errore

        public MessageModel() { }

        /// <summary>
        /// Fills Message by looking up the code in GetMessage, so only codes 0 to 2 get text.
        /// </summary>
        public MessageModel(MessageType messageType, int code)
        {
            this.MessageType = messageType;
            this.Code = code;
            this.Message = GetMessage(code);
        }

        /// <summary>
        /// Uses the caller's text as given and skips the lookup.
        /// </summary>
        public MessageModel(MessageType messageType, int code, string message)
        {
            this.MessageType = messageType;
            this.Code = code;
            this.Message = message;
        }

        /// <summary>
        /// Maps code 0, 1 or 2 to a fixed Italian text. Any other code, including negatives, falls
        /// through and returns an empty string, never null.
        /// </summary>
        private string GetMessage(int code)
        {
            string message = "";
            switch (code)
            {
                case 0:
                    message = "Caro amico ti scrivo....";
                    break;
                case 1:
                    message = "E tu chi cazzo sei??";
                    break;

                case 2:
                    message = "Non c'è molto da vedere qui...";
                    break;
            }
            return message;
        }

    }

    public enum MessageType
    {
        Private, Public
    }
}
