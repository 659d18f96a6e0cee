/*
 * Contains two user event handlers. LevelUpController, marked obsolete, reacts to LEVEL_UP by
 * starting an asset pre-download for the new level, storing the level id in player prefs,
 * refreshing the area arrow button and saving. TroubleInfoController keeps per-type sets of
 * buildings with fire, disease or crime trouble. INITIALIZE rebuilds the sets from the user's
 * happening buildings, TROUBLE_START adds to them, and TROUBLE_RESCUE or TROUBLE_END removes from
 * them. TROUBLE_END also queues the recovered type for later readers, and OnEvent tells listeners
 * that the sets changed.
 */
#define CONFIGURATION_RELEASE

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Core;
using President.Models;
using Defs = President.Models.Defs;

namespace President.Grid
{
	/// <summary>
	/// 使われていない。
	/// </summary>
	[System.Obsolete]
	public class LevelUpController : UserEventHandler
	{
		public GameObject LevelUpPref;

		public override void HandleEvent(UserModel.Event evt)
		{
			Debug.Log("HandleEvent00");
			if (evt.type == UserModel.EventType.LEVEL_UP)
			{
                    var levelDef = evt.param as Defs.LevelDef;
                    Assets.AssetPreDownloader.Download(levelDef, true);

                    // The level id is written into the prefs model before the arrow refresh, and
                    // it is saved to storage only after that refresh.
                    App.Main.Instance.playerPrefsModel.Level = levelDef.id;
				GameUI.Instance.AreaDirectionArrowButton.RefreshAreaArrowButton();

                    App.Main.Instance.playerPrefsModel.Save();
                }
        }

    }


    /// <summary>
    /// トラブル成りそうな施設があったら知らせる
    /// </summary>
    public class TroubleInfoController : UserEventHandler {

        /// <summary>
        /// 対象施設分け
        /// フレと自分で分けて管理する
        /// </summary>
        public Dictionary<Defs.HappeningType, HashSet<BuildingModel>> happendModels;

        /// <summary>
        /// トラブル解消された情報を首相が読みにきてもらうためにQueueで覚える
        /// </summary>
        public Queue<Defs.HappeningType> recoverHappenings;

        /// <summary>
        /// Raised after a TROUBLE_START that is not skipped, after every rescue or end event, and
        /// from Clear; INITIALIZE does not raise it.
        /// </summary>
        public System.Action OnEvent;

        /// <summary>
        /// 開始時の初期化
        /// </summary>
        void Start() {
            // Builds the same collections as INITIALIZE, so that events before the first
            // INITIALIZE find all three sets present.
            happendModels = new Dictionary<Defs.HappeningType, HashSet<BuildingModel>>();
            happendModels.Add(Defs.HappeningType.FIRE, new HashSet<BuildingModel>());
            happendModels.Add(Defs.HappeningType.DISEASE, new HashSet<BuildingModel>());
            happendModels.Add(Defs.HappeningType.CRIME, new HashSet<BuildingModel>());
            recoverHappenings = new Queue<Defs.HappeningType>();
        }

        public override void HandleEvent(UserModel.Event evt) {
            if(evt.type == UserModel.EventType.INITIALIZE) {
                //通信エラーの発生の可能性があるのと、グランド拡張で来たら初期化で取り直し。
                happendModels = new Dictionary<Defs.HappeningType, HashSet<BuildingModel>>();
                happendModels.Add(Defs.HappeningType.FIRE, new HashSet<BuildingModel>());
                happendModels.Add(Defs.HappeningType.DISEASE, new HashSet<BuildingModel>());
                happendModels.Add(Defs.HappeningType.CRIME, new HashSet<BuildingModel>());
                recoverHappenings = new Queue<Defs.HappeningType>();

                //トラブルと保護中のは別に管理
                var targetBuildings = (Session.current.isMulti)? 
                    facade.currentUser.buildings.happeningBuildings[facade.currentUser]
                    : facade.currentUser.buildings.happeningBuildings.GetAll();
                // Buildings whose happening is supported are left out. Each remaining building is
                // tested against all three types and can land in more than one set.
                foreach(var _building in targetBuildings.Where(x => !x.happening.supported)) {
                    if(_building.IsHappening<Defs.FireHappeningDef>()) {
                        happendModels[Defs.HappeningType.FIRE].Add(_building);
                    }
                    if(_building.IsHappening<Defs.DiseaseHappeningDef>()) {
                        happendModels[Defs.HappeningType.DISEASE].Add(_building);
                    }
                    if(_building.IsHappening<Defs.CrimeHappeningDef>()) {
                        happendModels[Defs.HappeningType.CRIME].Add(_building);
                    }
                }
            }
            else
            if(evt.type == UserModel.EventType.TROUBLE_START) {
                var tempBuilding = evt.param as BuildingModel;

                //マルチでない、自分の施設でない、のはControllerにイベント伝ってこないのが前提なので、
                //更に再切り替えは再Initialize処理として別ルートが有る。
                //なので以下処理は、通電テスト時限定で動く処理

                //通電テストのため追記
                if(Session.current.isMulti && !tempBuilding.user.IsSameUser(facade.currentUser)) {
                    return;
                }

                // The sets are HashSets, so a repeated TROUBLE_START for the same building adds
                // nothing new.
                if(tempBuilding.IsHappening<Defs.FireHappeningDef>()) {
                    happendModels[Defs.HappeningType.FIRE].Add(tempBuilding);
                }
                if(tempBuilding.IsHappening<Defs.DiseaseHappeningDef>()) {
                    happendModels[Defs.HappeningType.DISEASE].Add(tempBuilding);
                }
                if(tempBuilding.IsHappening<Defs.CrimeHappeningDef>()) {
                    happendModels[Defs.HappeningType.CRIME].Add(tempBuilding);
                }
                if(OnEvent != null) {
                    OnEvent();
                }
            }
            else
            if(evt.type == UserModel.EventType.TROUBLE_RESCUE ||
                evt.type == UserModel.EventType.TROUBLE_END) {
                var tempBuilding = evt.param as BuildingModel;

                // The building is removed from every set that holds it, because it may have been
                // added under more than one type.
                foreach(var pair in happendModels) {
                    if(pair.Value.Contains(tempBuilding)) {
                        pair.Value.Remove(tempBuilding);
                    }
                }
                // Only TROUBLE_END queues the type; a rescue removes the building without
                // recording a recovery.
                if(evt.type == UserModel.EventType.TROUBLE_END) {
                    recoverHappenings.Enqueue(tempBuilding.happening.type);
                }
                if(OnEvent != null) {
                    OnEvent();
                }
            }
        }

        /// <summary>
        /// Empties the three sets but leaves recoverHappenings untouched, then notifies listeners
        /// through OnEvent.
        /// </summary>
        public void Clear() {
            foreach(var pair in happendModels) {
                pair.Value.Clear();
            }
            this.OnEvent.SafeInvoke();
        }
    }
}
