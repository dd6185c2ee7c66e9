/*
 * Wraps a list of typed results together with a list of messages. Callers add results to Results,
 * add coded messages with AddMessage, and query the messages by type or position.
 */
using System.Collections.Generic;
using System.Linq;

namespace Core.Model
{
    public class ResponseModel<T>
    {
        /// <summary>
        /// True only when Results is non-null and holds at least one item. The empty setter
        /// discards any assigned value, so the result always follows Results.
        /// </summary>
        public bool Response
        {
            get
            {
                bool response = false;
                if (Results?.Count > 0) response = true;
                return response;
            }
            set { }
        }
        public List<MessageModel> Messages { get; set; }
        public List<T> Results { get; set; }

        public T Result
        {
            // Returns the first result, or default(T) when the list is empty; Results must not be
            // null here.
            get { return Results.FirstOrDefault(); }
        }

        public ResponseModel()
        {
            Messages = new List<MessageModel>();
            Results = new List<T>();
        }

        public void AddMessage(int code)
        {
            // Always records the message as Public, with its text taken from MessageModel's code
            // lookup.
            MessageModel message = new MessageModel(MessageType.Public, code);
            Messages.Add(message);
        }

        public List<MessageModel> GetMessages(MessageType messageType)
        {
            return Messages.Where(entity => entity.MessageType == messageType).ToList();
        }

        public string GetFirstMessage()
        {
            // Returns null when there are no messages.
            return Messages.FirstOrDefault()?.Message;
        }

        public string GetLastMessage()
        {
            return Messages.LastOrDefault()?.Message;
        }

        public string GetFirstMessage(MessageType messageType)
        {
            return Messages.FirstOrDefault(entity => entity.MessageType== messageType)?.Message;
        }

        public string GetLastMessage(MessageType messageType)
        {
            return Messages.LastOrDefault(entity => entity.MessageType == messageType)?.Message;
        }

    }

}
