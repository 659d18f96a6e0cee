/*
 * Scroll list item for one mission. Setting Data binds the view model, places reward prefabs on
 * markers and fills the condition tabs. It also anchors the bottom guide under the last filled
 * condition, so the measured size follows the conditions. Clicking runs the mission's select
 * command and toggles the conditions open or closed through a 0-to-1 tween. Every frame the tab
 * base is recentred at half that size.
 */
using UnityEngine;
using System;
using Core;
using President;
using President.ViewModels;

public class MissionTab : Scroller.ScrollObject
{
	//set data
	public MissionViewModel Data{
		get{
			// Yields null when the bound view model is not a MissionViewModel.
			return GetComponent<President.Binders.BindingContext>().viewModel as MissionViewModel;
		}
		set{
			GetComponent<President.Binders.BindingContext>().SetViewModel( value );
			Setup( value );
		}
	}

	[SerializeField]	private	MissionRewardTab					m_rewardPrefab;			//報酬のプレハブ
	[SerializeField]	private	GameObject							m_tabBase;
	[SerializeField]	private	MissionConditionTab []				m_conditions;			//Condition
	[SerializeField]	private	Transform [] 						m_rewardMarkers;		//報酬を配置する場所
	[SerializeField]	private	Transform							m_upperGuide;			//上の端目安
	[SerializeField]	private	Transform							m_bottomGuide;			//下の端目安

	private bool m_conditionOpen;	//ミッション一覧を展開しているか
	private float	m_lastVal;

	//**********************************************************
	//Scroll Method
	//**********************************************************
	public override void ScrollStart (){}
	public override void ScrollFinish (){}
	public override void Scrolling (){}

	//サイズ
	public override float GetSize(){
		// Size is the world-space vertical distance between the two guides.
		var pos = m_upperGuide.position;
		return pos.y - m_bottomGuide.position.y;
	}

	//**********************************************************
	//EventHandler
	//**********************************************************
	void Setup( MissionViewModel data ){
		//報酬情報を表示
		var rewardCount = Math.Min( data.rewards.Count , m_rewardMarkers.Length );
		for( int index = 0 ; index < rewardCount ; index ++ ){
			var reward = data.rewards[ index ];
			var rewardTab = UnityUtils.Instantiate( m_rewardPrefab );
			rewardTab.transform.parent = m_rewardMarkers[ index ];
			rewardTab.transform.localPosition = Vector3.zero;
			rewardTab.Data = reward;
		}

		//Conditon表示
		var missionCount = data.conditions.Count;
		
		MissionConditionTab conditonTab = null;

		// Each condition goes to the tab with the same index, so there must be no more conditions
		// than m_conditions entries.
		for( int index = 0 ; index < missionCount ; index ++){
			var mission = data.conditions[ index ];

			var tab = m_conditions[ index ];
			tab.SetData( mission );
			conditonTab = tab;
		}
		if( conditonTab != null ){
			// The bottom guide keeps its local offset while moving under the last condition tab,
			// so it rides with that tab as it slides. With no conditions it stays put.
			var localPos = m_bottomGuide.localPosition;
			m_bottomGuide.parent = conditonTab.transform ;
			m_bottomGuide.localPosition = localPos;
		}

		m_conditionOpen = false;
	}

	//アイテムクリック
	void OnClickItem(Button b)
	{
		// The accepted state is read before the select command runs; OnChange then refreshes the
		// bindings.
		bool oldAccepted = Data.isAccepted;
		Data.OnSelect.SafeInvoke();
		GetComponent<President.Binders.BindingContext>().OnChange();

		if (m_conditionOpen)
		{
			Close();
		}
		else
		{
			Open(oldAccepted);
		}
	}


	//Condition項目を閉じる
	public void Close(){
		m_conditionOpen = false;
		// Any running tween is stopped first, so an open and a close never run at once.
		iTween.Stop(gameObject);
		// Duration is proportional to the distance left: closing from 0.4 takes 0.12 seconds, and
		// from fully open 0.3 seconds.
		float newTime = m_lastVal * 0.3f;
		iTween.ValueTo(gameObject, iTween.Hash("from", m_lastVal, "to", 0, "time", newTime, "onUpdate", "UpdateConditionPosition"));
	}

	//Condition項目を開く
	public void Open( bool accepted ){
		m_conditionOpen = true;
		iTween.Stop(gameObject);
		// Opening from 0.4 takes 0.6 * 0.3 = 0.18 seconds.
		float newTime = (float)(1 - m_lastVal) * 0.3f;
		iTween.ValueTo(gameObject, iTween.Hash("from", m_lastVal, "to", 1, "time", newTime, "onUpdate", "UpdateConditionPosition"));
	}

	//アニメ無しでコンディションを開く
	public void OpenImmediate(){
		m_conditionOpen = true;
		Debug.Log("OpenImmediate");
		UpdateConditionPosition(1);
	}

	//Condition項目の場所更新
	void UpdateConditionPosition(float val)
	{
		// Storing the last value lets Open and Close resume from the current point.
		m_lastVal = val;
		for (int i = 0; i < m_conditions.Length; i++)
		{
			// Tab i slides from -8(i+1) closed to -50(i+1) open, e.g. the second tab goes from -16
			// to -100 and sits at -58 at 0.5.
			m_conditions[i].transform.LocalY( Mathf.Lerp(-8 * (i + 1), -50 * (i + 1), val));
		}
	}

	void Update(){
		// Keeps the tab base centred as the measured size changes.
		m_tabBase.transform.SetLocalY( GetSize() / 2 );
	}
}
