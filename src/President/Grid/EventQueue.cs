/*
 * Collects user events and other items in arrival order for a consumer to take one at a time.
 * Initialize subscribes to a user's OnEvent, HandleUserEvent enqueues the listed event types and
 * moves level-ups ahead, and Handle and Postpone add items directly. The locker gates what a
 * consumer can take through count and Dequeue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using President.Models;
using UnityEngine;

namespace President.Grid
{
    public class EventQueue : ILockable
    {
        private UserModel m_user;

        private Queue<EventHolder> m_queue = new Queue<EventHolder>();

        /// <summary>
        /// Ranks level-up events before all other events and treats the rest as equal.
        /// </summary>
        private Comparison<EventHolder> LevelUpComparison = (x, y) =>
        {
            // Both x and y are inspected. Every queued holder must wrap a UserModel.Event when this runs,
            // or the cast throws.
            var evt = x.GetEvent<UserModel.Event>();
            var other = y.GetEvent<UserModel.Event>();
            bool xLevelUp = evt != null && evt.type == UserModel.EventType.LEVEL_UP;
            bool yLevelUp = other != null && other.type == UserModel.EventType.LEVEL_UP;
            if (xLevelUp == yLevelUp)
                return 0;
            return xLevelUp ? -1 : 1;
        };

        public EventQueue()
        {
            this.locker = new Locker().SetLabel("eventqueue");
        }

        /// <summary>
        /// Dispose first drops the subscription to any previous user, so calling Initialize again
        /// does not leave two handlers; pending items are cleared too.
        /// </summary>
        public void Initialize( UserModel user, Missions missions )
        {
            this.Dispose();

            this.m_queue.Clear();

            m_user = user;
            m_user.OnEvent += this.HandleUserEvent;
        }
        
        //!< プロパティ

        public int count
        {
            get
            {
                // Reports 0 while IsLocked() is true, so a consumer polling count sees nothing to
                // take.
                return this.IsLocked() ? 0 : this.m_queue.Count;
            }
        }

        //!< 関数

        public EventHolder Dequeue()
        {
            // Returns null while locked; when unlocked, an empty queue throws
            // InvalidOperationException, so check count first.
            if (this.locker.isLocked)
            {
                return null;
            }

            return this.m_queue.Dequeue();
        }

        public EventHolder Peek()
        {
            // Ignores the lock and throws InvalidOperationException when the queue is empty.
            return this.m_queue.Peek();
        }

        public void Filter<T>(Func<T, bool> func)
        {
            // Each holder is tested with Match, which is false for holders whose event is not a T.
            this.m_queue.Filter(x => x.Match(func));
        }

        /// <summary>
        /// Adds the holder back at the tail, for example one taken with Dequeue that cannot be
        /// handled yet.
        /// </summary>
        public void Postpone(EventHolder holder)
        {
            this.m_queue.Enqueue( holder );
        }

        public void Handle<T>(T evt)
        {
            this.m_queue.Enqueue(EventHolder.Create(evt));
        }

        private void HandleUserEvent( UserModel.Event evt )
        {
            // Level-ups are enqueued and then the whole queue is rebuilt sorted with
            // LevelUpComparison, so they move ahead of other waiting events. The other listed
            // types are enqueued in arrival order, and any type not listed is dropped.
            if (evt.type == UserModel.EventType.LEVEL_UP)
            {
                this.Handle(evt);
                this.m_queue = new Queue<EventHolder>(this.m_queue.Sorted(this.LevelUpComparison).ToList());
            }
            else if( evt.type == UserModel.EventType.START_TUTORIAL)
            {
                this.Handle(evt);
            }
            else if( evt.type == UserModel.EventType.FINISH_MISSION )
            {
                this.Handle(evt);
            }
            else if(evt.type == UserModel.EventType.TROUBLE_REWARD)
            {
                this.Handle(evt);
            }
            else if(evt.type == UserModel.EventType.HUNT_COMPLETE)
            {
                this.Handle(evt);
            }
            else if(evt.type == UserModel.EventType.SKILL_INVOKE)
            {
                this.Handle(evt);
            }
            else if( evt.type == UserModel.EventType.CAPTURE_FIRST )
            {
                this.Handle( evt );
            }
            else if( evt.type == UserModel.EventType.CAPTURE_AMOUNT )
            {
                this.Handle( evt );
            }
            else if( evt.type == UserModel.EventType.CAPTURE_GENRE_COMPLETE )
            {
                this.Handle( evt );
            }
            else if( evt.type == UserModel.EventType.CAPTURE_ALL_COMPLETE )
            {
                this.Handle( evt );
            }
            else if( evt.type == UserModel.EventType.REQUEST_UPDATE_RESERVED_STORAGE )
            {
                this.Handle( evt );
            }
            else if( evt.type == UserModel.EventType.REQUEST_MULTI_EVENT_MESSAGE )
            {
                this.Handle( evt );
            }
            else if( evt.type == UserModel.EventType.REQUEST_SHOW_LOGIN_EVENT )
            {
                this.Handle( evt );
            }
            
        }

        private void Dispose()
        {
            // Unsubscribes and forgets the user; does nothing when no user is set.
            if( this.m_user != null )
            {
                this.m_user.OnEvent -= this.HandleUserEvent;
                this.m_user = null;
            }
        }

        public Locker locker { get; private set; }
    }
}
