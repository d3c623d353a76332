/*
 * Routes notifications to handlers by the exact type of the notification object. Subscribe files a
 * handler under the type argument T, and Unsubscribe takes it out again. Fire looks up the runtime
 * type of the notification it is given and calls each handler on that list with the sender and the
 * notification.
 */
using System;
using System.Collections.Generic;
using ArtStudio.Common;

namespace ArtStudio.Notifications
{
    class SubscribersList : List<Delegate>
    {
    }

    class NotificationManager : Singleton<NotificationManager>
    {
        #region Public methods

        public void Subscribe<T>(NotificationHandler<T> subscriberAction) where T : INotification
        {
            Type eventType = typeof(T);

            SubscribersList subscribers;
            if (!m_Subscribers.TryGetValue(eventType, out subscribers))
            {
                subscribers = new SubscribersList();
                m_Subscribers.Add(eventType, subscribers);
            }
            // Delegate equality compares target and method, so subscribing the same handler twice
            // for one type keeps a single entry.
            if (!subscribers.Contains(subscriberAction))
            {
                subscribers.Add(subscriberAction);
            }
        }

        public void Unsubscribe<T>(NotificationHandler<T> subscriberAction) where T : INotification
        {
            Type eventType = typeof(T);

            SubscribersList subscribers;
            if (m_Subscribers.TryGetValue(eventType, out subscribers))
            {
                // Lists left empty stay in the dictionary, and Fire then calls nobody for that
                // type.
                subscribers.Remove(subscriberAction);
            }
        }

        public void Fire(object sender, INotification notification)
        {
            SubscribersList subscribers;
            // Matching uses GetType, so a handler subscribed for a base class or interface is not
            // called for a derived notification.
            Type eventType = notification.GetType();
            if (m_Subscribers.TryGetValue(eventType, out subscribers))
            {
                // Runs over a copy, so a handler may subscribe or unsubscribe for the same type
                // during this loop; the handlers subscribed when it starts are all called.
                foreach (Delegate action in subscribers.ToArray())
                {
                    // DynamicInvoke late-binds the call. An exception from a handler reaches the
                    // caller wrapped in TargetInvocationException and skips the handlers after it.
                    action.DynamicInvoke(sender, notification);
                }
            }
        }

        #endregion

        #region Private members

        private Dictionary<Type, SubscribersList> m_Subscribers = new Dictionary<Type, SubscribersList>();

        #endregion
    }
}
