/*
 * Gates a chat toggle button on the session user's birth data. When both the confirm message and
 * the birthday are set, SetChatButton lets the button toggle normally; otherwise it locks the
 * toggle and sends clicks to ShowBirthPanel. Answering yes there sends SetChatConfirmMessage,
 * stores the returned model in the session and calls ChatConfirmed. ChatConfirmed either shows the
 * birthday description panel and waits for GameUI.OnBirthFinished, or re-evaluates the button at
 * once. OnEnable runs the check, and OnDisable unlocks and closes the toggle.
 */
using UnityEngine;
using President;
using President.Models;
using Message;

/// <summary>
/// チャット解放の満たされているかの監視.
/// 値がない場合は誕生の前に文言変更した自分へのメッセージ設定と誕生日設定させる.
/// チャットボタンがチャットメッセージ表示経由でない場合Disable, 閉じるように書き換える
/// <para>必要Object:設定したいボタン</para>
/// 
/// </summary>
public class ChatLimitChecker : MonoBehaviour {

    /// <summary>
    /// Must carry a ButtonToggle, which openButtonToggle reads from here.
    /// </summary>
    [SerializeField] private GameObject m_ToggleObject;
    /// <summary>チャットを開くボタン. </summary>
    private ButtonToggle m_openButtonToggle;
    private UIObject m_uiObject;
        
    /// <summary>入力パネル. </summary>
    private Panels m_panels = new Panels();

    #region variable
    /// <summary>
    /// 各Viewスクリプト.
    /// </summary>
    public ButtonToggle openButtonToggle{
        get{
            // Looked up on first access and cached; while no ButtonToggle is found, the lookup is
            // retried on each access.
            if(m_openButtonToggle == null){
                m_openButtonToggle = m_ToggleObject.GetComponent<ButtonToggle>();
            }
            return m_openButtonToggle;
        }
    }
    public UIObject uiObject{
        get{
            // Unity's bool conversion also treats a destroyed component as missing, so it is
            // fetched again.
            if(!m_uiObject) {
                m_uiObject = GetComponent<UIObject>();
            }
            return m_uiObject;
        }
    }
    #endregion variable
	
    #region process
    void ShowBirthPanel() {
        m_panels.Hide();
        // An unset birthday gets the plain confirm text; a set one gets the text for a finished
        // birthday.
        string message = !Session.current.user.birth.isSetBirthday ? GameString.GetString(Common_msg.CHAT_CONFIRM) : GameString.GetString(Common_msg.CHAT_CONFIRM_BIRTH_FINISHED);
        GameUI.Instance.ShowYesNoPanel(
            message,
            () => {
                President.Models.Apis.SetChatConfirmMessage api = new President.Models.Apis.SetChatConfirmMessage();
                api.Request((e, model) => {
                    // The returned model replaces the session's birth data, and the updated user
                    // is pushed to the main app before the button is re-evaluated.
                    Session.current.user.birth = model;
                    SingletonBehaviour<President.App.Main>.Instance.UpdateLoginUserModel(Session.current.user);
                    ChatConfirmed();
                });
            },
            () => {
                m_panels.Hide();
            });
    }
        
    /// <summary>
    /// チャット確認後、誕生日が未設定なら誕生日説明パネル表示.
    /// </summary>
    void ChatConfirmed() {
        m_panels.Hide();
        // Subscribed on both paths; OnBirthFinished removes itself, so on the else path it is
        // removed again at once.
        GameUI.Instance.OnBirthFinished += OnBirthFinished;
        if (!Session.current.user.birth.isSetBirthday) {
            GameUI.Instance.ShowBirthDescriptionPanel(m_panels);
            // Unlocks the toggle, detaches ShowBirthPanel and turns the toggle off while the
            // birthday panel is open.
            OnDisable();
        }else{
            OnBirthFinished();
        }
        
    }
    
    /// <summary>
    /// ボタンの表示設定してから、イベント Unregister.
    /// </summary>
    void OnBirthFinished(){
        GameUI.Instance.OnBirthFinished -= OnBirthFinished;
        SetChatButton();
    }

    public void OnEnable(){
        SetChatButton();
    }

	/// <summary>
	/// 誕生日と確認文言が設定されているか取得して、セット.
	/// </summary>
    void SetChatButton(){
        // Without session, user or birth data, the button keeps whatever state it had.
        if(Session.current == null ||
           Session.current.user == null ||
           Session.current.user.birth == null) {
            return;
        }
        // 誕生日とかが設定されていないとボタンを解放しない
        if(Session.current.user.birth.isSetConfirmMessage && Session.current.user.birth.isSetBirthday){
            openButtonToggle.canToggle = true;
            openButtonToggle.OnClicked -= ShowBirthPanel;
        }else{
            openButtonToggle.canToggle = false;
            openButtonToggle.OnClicked += ShowBirthPanel;
        }
        ButtonPositionCheck();
    }
	/// <summary>
	/// UnregisterとButtonトグル表示off.
	/// </summary>
    void OnDisable(){
        if(openButtonToggle != null){
            openButtonToggle.canToggle = true;
            openButtonToggle.OnClicked -= ShowBirthPanel;
            openButtonToggle.Toggle = false;
        }
    }
    #endregion process

    /// <summary>
    /// 表示の崩れ修正.
    /// </summary>
    void ButtonPositionCheck(){
        if(uiObject != null && uiObject.isOpened){
            // Replays the open animation when this object is more than one unit away from the
            // animation's target position.
            if((transform.localPosition - uiObject.OpenAnimation.Move.To).magnitude > 1f){
                uiObject.ReAnimation(true, false);
            }
        }
    }
    
}
