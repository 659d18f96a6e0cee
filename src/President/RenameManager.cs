/*
 * Drives the name dialog: Start attaches a Keyboard limited to 10 characters, KeyboardOpen reads
 * text from it, and Request sends the chosen name to the AssignName API. On success the session
 * user's name is updated and INITIALIZE is emitted; in rename mode, a confirmation alert must be
 * accepted before OnComplete runs and the component closes. On error, an alert shows the message,
 * OnError runs, and the component stays in place so the name can be sent again.
 */
using UnityEngine;
using System;
using President.Views;
using Core;
using President.Models;

namespace President
{
    //アプリ起動時の名前ダイアログを実現します
    public class RenameManager : MonoBehaviour
    {
        private string m_inputName;
        Keyboard m_keyboard;
        /// <summary>
        /// Starts as a no-op; callbacks are added with += and the whole delegate is cleared after
        /// each keyboard result.
        /// </summary>
        System.Action<string> OnInput = (string s) => { return; };
        public System.Action OnComplete = () => { return; };
        public System.Action OnError = () => { return; };
        bool m_isRename;

        public RenameManager()
        {
        }

        public void InitializeAsRename()
        {
            m_isRename = true;
        }

        void Start()
        {
            EnterImpl();
        }

        public void Close()
        {
            LeaveImpl();
        }

        void EnterImpl()
        {
            m_keyboard = gameObject.AddComponent<Keyboard>();
            m_keyboard.info = new Keyboard.OpenInfo();
            m_keyboard.info.text_length_max = 10;
        }

        void LeaveImpl()
        {
            Destroy(m_keyboard);
            Destroy(this);
        }

        //キーボードを開いて入力内容を取得します
        public void KeyboardOpen(string defaultName, Action<string> callback)
        {
            // Adding to a null delegate is valid, so this works after OnKeyboardResult has cleared
            // OnInput; the keyboard only exists after Start has run.
            OnInput += callback;
            m_inputName = defaultName;
            m_keyboard.SetText(m_inputName);
            m_keyboard.Open(OnKeyboardResult);
        }

        private void OnKeyboardResult(Keyboard.RESULT result, string text)
        {
            // The text is forwarded whatever the result value is.
            OnInput(text);
            OnInput = null;
        }

        public void Request(string inputName, Action callback, Action onError = null)
        {
            m_inputName = inputName;
            OnComplete += callback;
            if (onError != null) OnError += onError;
            // Paired with the Release at the top of OnResponse, which runs on both success and
            // failure.
            SingletonBehaviour<ConnectingView>.Instance.Acquire();
            var api = new President.Models.Apis.AssignName(m_inputName);
            api.Request(OnResponse);
        }

        void OnResponse(Error error, President.Models.Apis.AssignName.Response response)
        {
            SingletonBehaviour<ConnectingView>.Instance.Release();
            if (!error.hasError)
            {
                Session.current.user.name = m_inputName;
                Session.current.user.Emit(UserModel.EventType.INITIALIZE, null);
                if(m_isRename)
                {
                    SingletonBehaviour<PanelManager>.Instance.Show<PanelGeneralAlert>("GeneralRenameAlertPanel", delegate(PanelGeneralAlert x) {
                        x.OnOk += delegate() {
                            SafeInvokeExtensions.SafeInvoke(OnComplete);
                            // Unity's Destroy takes effect at the end of the frame, so the
                            // assignment after Close still runs.
                            Close();
                            OnComplete = null;
                        };
                    });
                }
                else
                {
                    SafeInvokeExtensions.SafeInvoke(OnComplete);
                    Close();
                    OnComplete = null;
                }
            }
            else
            {
                GameUI.Instance.ShowAlertDialog(error.message, delegate() { });
                // Pending completion callbacks are dropped so they do not fire on a later
                // successful request.
                OnComplete = null;
                SafeInvokeExtensions.SafeInvoke(OnError);
                OnError = null;
            }
        }
        void Update()
        {

        }
    }
}
