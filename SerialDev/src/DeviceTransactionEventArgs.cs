/*
 * Reports a finished transaction: the command sent, the reply received if any, and that reply's
 * type.
 */
using System;

using CommProtocol;

namespace SerialDev
{
    public class DeviceTransactionEventArgs : EventArgs
    {
        public Command command;
        public Reply answer;
        public Reply.ReplyType reply_type;
        /// <summary>
        /// Stamped when the args object is constructed, which happens as the transaction completes.
        /// </summary>
        public DateTime finish_time = DateTime.Now;
        public bool is_success
        {
            get { return reply_type == Reply.ReplyType.Ok; }
        }

        public DeviceTransactionEventArgs()
            : this(null, null)
        {
        }

        public DeviceTransactionEventArgs(Command command_, Reply reply_)
        {
            command = command_;
            answer = reply_;
            // With a null reply, reply_type keeps its enum default value.
            if (answer != null)
            { 
                reply_type = answer.reply_type; 
            }
        }
    }
}
