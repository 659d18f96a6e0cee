/*
 * Turns session, hunt and hunt-effect events into state for a cat-hunt display: queued slide-in
 * messages, a one-shot flag for the info panel, and whether a hunt is active. The constructor
 * subscribes to the session and the effect handler, and also to the session's current hunt if it
 * has one. A SET_HUNT session event moves the hunt subscription to the new hunt, and Dispose
 * removes all three subscriptions. Hunt events append localized messages grouped by the hunt's
 * count, and slideInMessages drains them. Every handled event calls SetDirty so bound views
 * refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using President.Models;
using President.Models.Defs;
using President.Grid;

namespace President.ViewModels
{
    public class HuntingViewModel : ViewModel
    {
        bool m_shouldShowInfo;
        /// <summary>
        /// Messages are grouped into lists; AddMessage opens a new group when the hunt count
        /// differs from m_lastCount or no group exists yet.
        /// </summary>
        List<List<string>> m_messages = new List<List<string>>();
        Session m_session;
        HuntingModel m_hunt;
        HuntEventHandler m_huntEffect;
        /// <summary>
        /// Hunt count recorded for the latest message group; set to -1 on SET_HUNT until the new
        /// hunt's count is read.
        /// </summary>
        int m_lastCount;
        
        /// <summary>
        /// Leaves every reference null; Dispose checks each one before unsubscribing.
        /// </summary>
        public HuntingViewModel(){}
        public HuntingViewModel(Session session, HuntEventHandler huntEffect)
        {
            m_session = session; 
            m_session.OnEvent += HandleSessionEvent;
            m_huntEffect = huntEffect;
            m_huntEffect.OnEvent += HandleEffectEvent;
            if(session.hunt != null){ 
                m_hunt = session.hunt;
                m_hunt.OnEvent += HandleHuntEvent;
            }
        }

        public event Command OnHint;

        public bool enabled
        {
            get { return m_hunt != null && m_hunt.isActive; }
        }
        

        public string message
        {
            get { return "ネコちゃん捜索中";}
        }

        /// <summary>
        /// Draining iterator: groups are taken newest first, and messages within a group in
        /// insertion order. Each message is removed just before it is yielded, so a later
        /// enumeration returns only messages added since. Stopping early leaves the rest queued.
        /// </summary>
        public IEnumerable<string> slideInMessages
        {
            get {
                while(m_messages.Count > 0){
                    var lately = m_messages.Last();
                    // ToList copies the group, so removing from the group inside the loop does not
                    // disturb the iteration.
                    foreach(var message in lately.ToList()){
                        lately.Remove(message);
                        yield return message.ToString();
                    }
                    m_messages.Remove(lately);
                 }
            }
        }

        /// <summary>
        /// Read-once flag: returns the pending value and clears it, so each trigger shows the info
        /// a single time.
        /// </summary>
        public bool shouldShowInfo
        {
            get
            {
                var ret = m_shouldShowInfo;
                m_shouldShowInfo = false;
                return ret;
            }
        }

        void HandleEffectEvent(HuntEventHandler.Event evt){
            if(evt.type == HuntEventHandler.EventType.DISAPPEAR){
                // 捕まった
                m_shouldShowInfo = true;
                SetDirty();
            }else if( m_hunt.isFinished && evt.type == HuntEventHandler.EventType.APPEAR){
                // 猫が最後の場所に来た
                m_shouldShowInfo = true;
                SetDirty();
            }
        }

        /// <summary>
        /// On SET_HUNT, pending messages are discarded and the subscription moves from the old hunt
        /// to the new one; a null param leaves no hunt and cancels any pending info request.
        /// </summary>
        void HandleSessionEvent(Session.Event evt){
            if(evt.type == Session.EventType.SET_HUNT){
                m_messages.Clear();
                m_lastCount = -1;

                // 前のイベントハンドラを消す
                if(m_hunt != null) m_hunt.OnEvent -= HandleHuntEvent;
                // 新しいハントを追加
                m_hunt = evt.param as HuntingModel;
                if(m_hunt != null){
                    m_hunt.OnEvent += HandleHuntEvent;
                    AddMessage(GameString.GetString(Message.Common_msg.HUNT_CAT_START));
                    m_lastCount = m_hunt.currentCount;
                    // In a friend's view the info is requested as soon as a hunt is set.
                    if(m_session.isFriendView) m_shouldShowInfo = true;
                }else{
                    m_shouldShowInfo = false;
                }
                SetDirty();
            }
        }


        void HandleHuntEvent(HuntingModel.Event evt){
            if(evt.type == HuntingModel.EventType.TOUCH_TARGET){
                // Recording the count before AddMessage makes this message join the latest group
                // when the event's source is the current hunt.
                m_lastCount = evt.source.currentCount;  
                UserModel user = evt.param as UserModel;
                AddMessage(string.Format(GameString.GetString(Message.Common_msg.HUNT_CAT_TOUCH_USER), user.name));
            }
            if(evt.type == HuntingModel.EventType.CHANGE_BUILDING){
                m_lastCount = evt.source.currentCount;  
                var param = evt.param as HuntingModel.MoveParam;
                // A nullPosition destination on an unfinished hunt adds the no-catch message
                // naming the secretary; on a finished hunt nothing is added.
                if(param.toX != HuntingModel.MoveParam.nullPosition){
                    AddMessage(GameString.GetString(Message.Common_msg.HUNT_CAT_TOUCH));
                }else if(!evt.source.isFinished){
                    AddMessage(string.Format(GameString.GetString(Message.Common_msg.HUNT_CAT_NO_CATCH_FINISH), 
                                             Session.current.user.GetSecretaryName()));
                }
            }
            if(evt.type == HuntingModel.EventType.CAPTURE_TARGET){
                // Unlike the other cases, m_lastCount is not updated here, so a count change since
                // the last message starts a new group.
                UserModel user = evt.param as UserModel;
                AddMessage(string.Format(GameString.GetString(Message.Common_msg.HUNT_CAT_CATCH_USER), user.name));
            }
            SetDirty();
        }
        
        void AddMessage(string message){
            if(m_lastCount != m_hunt.currentCount || m_messages.Count == 0){
                m_messages.Add(new List<string>());
            }
            m_messages.Last().Add(message);
        }

        public override void Dispose (){
            if(m_session != null) m_session.OnEvent -= HandleSessionEvent;
            if(m_hunt != null) m_hunt.OnEvent -= HandleHuntEvent;
            if(m_huntEffect != null) m_huntEffect.OnEvent -= HandleEffectEvent;
        }
    }
}
