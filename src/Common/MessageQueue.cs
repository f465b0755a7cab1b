using System;
using System.Collections.Generic;
using System.Collections;
using LorleDor.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;
using LorleDor.Gateway;
using LorleDor.Messaging;

namespace LorleDor.Common
{
    /// <summary>
    /// A list of outgoing messages. Add gives unsent messages an ID and marks them ready to send,
    /// and the state-changing methods share one lock.
    /// </summary>
    [Serializable()]
    public class MessageQueue : List<MessageOut>
    {
        private bool _sentList;

        //the lock object used with all inherited methods that
        //don't return a queue. Blocks will run for the minimum
        //amount of time possible, so there shouldn't be any slowdown
        private static readonly object queueLock = new object();

        public MessageQueue()
            : base()
        {
        }

        /// <summary>
        /// Builds a queue straight from the base list, skipping the override of Add, so no IDs or
        /// statuses change.
        /// </summary>
        internal MessageQueue(List<MessageOut> messages)
        {
            base.AddRange(messages);
        }

        internal MessageQueue(bool sentList)
            : base()
        {
            _sentList = sentList;
        }

        public new void Add(MessageOut message)
        {
            //only assign messageID for 'messages to send'
            lock (queueLock)
            {
                if (!_sentList)
                {
                    // A negative ID means none was given and one is assigned; a given ID is still
                    // clamped into the ID range when stored.
                    if (message.MessageID < 0)
                    {
                        //automatically assign message ID based on an auto-increment function
                        message.MessageID = MessageController.Settings.AssignNextMessageID();
                    }
                    else
                    {
                        //keep the settings' last ID in step with the supplied ID
                        MessageController.Settings.LastMessageID = message.MessageID;
                    }
                    message.SendStatus = MessageSendStatus.ReadyToSend;
                }
                base.Add(message);
            }
        }

        /// <summary>
        /// Calls Add for each message so every one is numbered; the lock is taken per message, not
        /// around the whole call.
        /// </summary>
        public new void AddRange(IEnumerable<MessageOut> messages)
        {
            foreach (MessageOut message in messages)
            {
                Add(message);
            }
        }

        /// <summary>
        /// Returns a wrapped copy, so the returned queue uses the base constructor and no IDs
        /// change.
        /// </summary>
        public new MessageQueue FindAll(Predicate<MessageOut> match)
        {
            return new MessageQueue(base.FindAll(match));
        }

        public new MessageQueue GetRange(int index, int count)
        {
            return new MessageQueue(base.GetRange(index, count));
        }

        // send status change methods
        internal MessageQueue CreateMessageBatch(int batchSize)
        {
            MessageQueue batch;
            //lock our message queue so all messages
            //can be batched and prepared atomically
            lock (queueLock)
            {
                //create a sublist of messages which are >ready to send<
                batch = FindAll(
                    delegate(MessageOut test)
                    {
                        return test.SendStatus == MessageSendStatus.ReadyToSend;
                    }
                );

                //break it into smaller chunks based on the batch size
                if (batch.Count > batchSize)
                {
                    // Takes the earliest ready messages in list order, up to batchSize.
                    batch = batch.GetRange(0, batchSize);
                }

                //set the copied list, and the objects it contains, to "Batched" so
                //they are not picked up again by another batch
                batch.SetAllSendStatus(MessageSendStatus.Batched);
            }
            return batch;
        }

        /// <summary>
        /// Returns the removed messages; FindAll and RemoveAll must run inside one lock so nothing
        /// is removed without being returned.
        /// </summary>
        internal MessageQueue RemoveAllMessagesStatus(MessageSendStatus status)
        {
            MessageQueue foundQueue;
            lock (queueLock)
            {
                foundQueue = FindAll(delegate(MessageOut test)
                {
                    return test.SendStatus == status;
                });
                RemoveAll(delegate(MessageOut test)
                {
                    return test.SendStatus == status;
                });
            }
            return foundQueue;
        }

        internal MessageQueue RemoveAllMessagesExceptStatus(MessageSendStatus status)
        {
            MessageQueue foundQueue;
            lock (queueLock)
            {
                foundQueue = FindAll(delegate(MessageOut test)
                    {
                        return test.SendStatus != status;
                    });
                RemoveAll(delegate(MessageOut test)
                {
                    return test.SendStatus != status;
                });
            }
            return foundQueue;
        }

        /// <summary>
        /// Not locked, so the count can be out of date if another thread changes the queue.
        /// </summary>
        public int ReadyToSend()
        {
            return FindAll(
                delegate(MessageOut test)
                {
                    return test.SendStatus == MessageSendStatus.ReadyToSend;
                }
                ).Count;
        }

        internal void SetAllDeliveryStatus(MessageDeliveryStatus status)
        {
            lock (queueLock)
            {
                //set all of the items to the target status
                this.ForEach(
                    delegate(MessageOut item)
                    {
                        item.DeliveryStatus = status;
                    }
                );
            }
        }

        internal void SetAllSendStatus(MessageSendStatus status)
        {
            lock (queueLock)
            {
                //set all of the items to the target status
                this.ForEach(
                    delegate(MessageOut item)
                    {
                        item.SendStatus = status;
                    }
                );
            }
        }
    }
}
