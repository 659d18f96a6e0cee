/*
 * Shows a mob's speech on screen whenever the bound view model asks for it. Refresh, driven by the
 * showDetail and message bindings, starts the speech once and sets m_isSpeech. While that flag is
 * set, Update projects the mob's position into the UI every frame and moves the box under GameUI.
 * Close moves the box back under this object and clears the flag. The box is visible only in
 * MobMessageState or InGameState.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using President;
using President.App;
using President.Binders;
using President.Views;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.App.MainStates;
using President.ViewModels;

namespace President.Grid
{
    public class MobMessage : Binder
    {
        // バインド先
        private const string TriggerTarget = "showDetail";
        private const string MessageTarget = "message";
        
        /// <summary>
        /// モブのセリフのボックを管理する配列
        /// </summary>
        [SerializeField] TextSpeechBox[] speechBoxs;
        
        /// <summary>
        /// モブのセリフのボックを管理するトランスフォーム
        /// ここに、speechBoxsのゲームオブジェクトが入る
        /// </summary>
        [SerializeField]
        Transform m_messageBox;

        /// <summary>
        /// Names the view model values this binder reads; Refresh reads both.
        /// </summary>
        public override IEnumerable<string> GetTargets()
        {
            yield return TriggerTarget;
            yield return MessageTarget;
        }
        
        /// <summary>
        /// モブのメッセージを更新する
        /// </summary>
        public override void Refresh()
        {
            // セリフ再生中の場合はabort
            if (m_isSpeech == true)
            {
                // Once speech has started, further refreshes are ignored until Close clears
                // m_isSpeech, so a changed message does not show in the meantime.
                return;
            }
            
            // セリフ再生フラグが立っていない場合はabort
            if (!this.GetValue<bool>(TriggerTarget))
            {
                return;
            }
            
            // 指定したセリフに更新して、セリフの再生を行う
            string message = this.GetValue<string>(MessageTarget);

            m_isSpeech = true;
            foreach (var textSpeechBox in speechBoxs)
            {
                // <BR> becomes a line break and <CM> a comma, in every speech box.
                textSpeechBox.SetText(
                    message.Replace("<BR>", "\n").Replace("<CM>", ","),
                    true,
                    false);
            }

            {
                // A CameraScreenEvent under the box, when present, plays its frame-in.
                var cameraScreenEvent = m_messageBox.GetComponentInChildren<CameraScreenEvent>();
                if (cameraScreenEvent != null)
                {
                    cameraScreenEvent.FrameIn();
                }
            }
        }
        // セリフ再生中かどうか
        private bool m_isSpeech = false;

        /// <summary>
        /// 毎フレーム行う処理
        /// </summary>
        public void Update()
        {
            var state = Core.StateMachineExtensions.GetCurrentState<Main>(Main.Instance);
            
            // 表示非表示を切り替える
            m_messageBox.gameObject.SetActiveWeak(
                   state is MobMessageState
                || state is InGameState);

            // セリフ中の場合は移動処理を行う
            if (m_isSpeech == true)
            {
                // セリフの移動処理
                SetMessaePosition();
            }
        }

        private void SetMessaePosition()
        {
            // Converts the mob's world position to a screen point with the grid camera and back
            // into world space with the UI camera, so the box follows the mob; z is fixed at -100.
            var spos = GridCamera.Instance.WorldToScreen(transform.position);
            var wpos = UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(spos);
            wpos.z = -100;

            m_messageBox.transform.position = wpos;
            // While speaking, the box is reparented under GameUI every frame and has its collider
            // and Button enabled so it can be pressed.
            m_messageBox.parent = (GameUI.Instance).transform;
            m_messageBox.collider.enabled = true;
            m_messageBox.GetComponent<Button>().enabled = true;
        }
        
        /// <summary>
        /// [OK]ボタンのハンドラ
        /// </summary>
        protected void OnOK() 
        {
            var messageViewModel = GetComponent<Binders.BindingContext>().viewModel as MobMessageViewModel;

            if (messageViewModel != null)
                messageViewModel.OnOK();
        }

        /// <summary>
        /// [Cancel]ボタンのハンドラ
        /// </summary>
        protected void OnCancel()
        {
            Close();
        }
        
        /// <summary>
        /// MessageBox が閉じられた時に呼ばれる Callback
        /// </summary>
        public void OnClose(bool force = false)
        {
			var messageViewModel = GetComponent<Binders.BindingContext>().viewModel as MobMessageViewModel;
			
			// Unless forced, a travel or help message stays open and Close is skipped.
			if(!force && messageViewModel != null)
			{
				if(messageViewModel.isTravel || messageViewModel.isHelp)
				{
					return;
				}
			}
			
            Close();
        }

        private void Close()
        {
            var messageViewModel = GetComponent<Binders.BindingContext>().viewModel as MobMessageViewModel;

            if (messageViewModel != null)
                messageViewModel.OnClose();

            // The box moved under the GameUI goes with it when the scene ends before this message.
            if (m_messageBox == null)
                return;
            m_messageBox.parent = transform;
            m_messageBox.collider.enabled = false;
            m_messageBox.GetComponent<Button>().enabled = false;
            m_isSpeech = false;
        }

        /// <summary>
        /// Closes without force, so travel or help messages skip Close. The box is destroyed either
        /// way because it may sit under GameUI rather than under this object.
        /// </summary>
        private void OnDestroy()
        {
            OnClose(false);
            
            if (m_messageBox != null)
                GameObject.Destroy(m_messageBox.gameObject);
        }
    }
}
