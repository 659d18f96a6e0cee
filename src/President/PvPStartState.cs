/*
 * Plays the opening of a PvP match on the city grid. EnterImpl freezes time with a manual
 * provider, swaps the batching manager's GridSprite materials to the PvP start shader, groups
 * owned buildings by owner, sets each owner's team colour slot and loads the logo. It then runs
 * Process, whose end hands over to FinishProcess. Process drives the four OnUpdateBuildingAppear
 * callbacks through iTween and waits on the flag that UpdateSEAndTimer sets. LeaveImpl puts the
 * normal shader back and removes the time provider.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using President.Grid;
using President.Models;
using President.Batchings;
using President.Views;



namespace President
{
    namespace App
    {

        namespace MainStates
        {
			public partial class PvPStartState : President.App.MainStates.PlayingState
			{
				private President.Grid.GridCamera gridCamera;
				/// <summary>
				/// Head building of each owner. This assumes at most one per owner, since Add
				/// throws on a second.
				/// </summary>
				private Dictionary<UserModel, President.Grid.Building> offices = new Dictionary<UserModel, President.Grid.Building>();
				/// <summary>
				/// All owned buildings per owner, the office included.
				/// </summary>
				private Dictionary<UserModel, List<President.Grid.Building>> buildings = new Dictionary<UserModel, List<President.Grid.Building>>();
				/// <summary>
				/// Materials whose shader was swapped in EnterImpl. LeaveImpl restores exactly
				/// these, and the appear callbacks write _PvPColorRate to them.
				/// </summary>
				private List<Material> swapMaterials = new List<Material>();
				/// <summary>
				/// Shader reveal progress, one channel per appear phase. Each channel runs from 0
				/// to 1 in turn, x first.
				/// </summary>
				private Vector4 pvpRate = Vector4.zero;

				private GameObject logo;

				/// <summary>
				/// Set by UpdateSEAndTimer after the last sound. Process keeps the logo shown until
				/// this turns true.
				/// </summary>
				private bool isValidGameStart;

				private List<Building> appearBuilding;


				public PvPStartState() : base () {}

				protected override void EnterImpl()
				{
					// Replaces the default time source with a manual one starting at the current
					// time, so game time can be held during the intro. LeaveImpl unsets it.
					var newProvider = new ManualTimeProvider(TimeProvider.time, TimeProvider.defaultProvider);
					TimeProvider.SetDefaultProvider(newProvider);

					// Without instructions or the PvP shader there is no intro to play, so it goes
					// straight to InGameState.
					if (Session.current.instructions == null) {
						Enter<InGameState>();
						return;
					}

					// pvpシェーダーを検索
					var shader = Shader.Find("President/GridSpritePvPStart");
					if (shader == null) {
						Enter<InGameState>();
						return;
					}


					foreach (var m in SingletonBehaviour<LayeredBatchingManager>.Instance.Materials) {
						if (!m) {
							continue;
						}

						// Only materials still on the normal grid shader are swapped. The rate
						// starts at zero so nothing is revealed before the first phase.
						if (m.shader.name == "President/GridSprite") {
							m.SetVector("_PvPColorRate", Vector4.zero);
							swapMaterials.Add(m);
							m.shader = shader;
						}
					}

					foreach (var b2 in SingletonBehaviour<GridFacade>.Instance.buildings) {
						// Buildings with no owner take no part in the intro.
						var owner = b2.SearchOwnerUserModel();
						if (owner == null) {
							continue;
						}

						if (b2.model.def.type.isHead) {
							this.offices.Add(owner, b2);
						}

						if (!this.buildings.ContainsKey(owner)) {
							this.buildings.Add(owner, new List<Building>());
						}

						// Hides the building's balloons for the intro.
						b2.balloonRoot.gameObject.SetActive(false);
						this.buildings[owner].Add(b2);
					}

					// The UI stays locked until FinishProcess unlocks it.
					GameUI.Instance.Lock();

					this.facade.StartPvPStartEffect();
					this.gridCamera = SingletonBehaviour<GridCamera>.Instance;
					var ii = 0;

					// オフィスをチームカラー分光らせる
					foreach (KeyValuePair<UserModel, Building> o in this.offices) {
						// The player's own office colour is white, and opponents use their
						// building colour.
						var color = o.Key != Session.current.user ? o.Key.buildingColor.color : Color.white;

						foreach (var m2 in swapMaterials) {
							if (!m2) {
								continue;
							}
							// Team colour slots are numbered from 1: an owner with colorType 0
							// writes _TeamColor1, and colorType 3 writes _TeamColor4.
							m2.SetColor("_TeamColor" + (o.Key.colorType + 1), color);
						}

						ii++;
					}

					// The logo is parented to the front-most UI camera and kept hidden until the
					// countdown starts.
					logo = GameObject.Instantiate(Resources.Load("Logo/logo_pvp_start")) as GameObject;
					logo.transform.parent = SingletonBehaviour<UICamera>.Instance.frontMostCamera.transform;
					logo.transform.localPosition = new Vector3(0, 0, 500);
					logo.transform.localScale = Vector3.one;
					logo.SetActive(false);



					// Process never calls FinishProcess itself. The callback given here is where
					// the UI is unlocked and the state moves on to InGameState.
					this.StartCoroutineWithFinalizer(Process(), exception => {
						this.FinishProcess();
					});
				}

				protected override void LeaveImpl()
				{
					// Swapped materials get the normal grid shader back, and destroyed ones are
					// skipped.
					var normal = Shader.Find("President/GridSprite");

					foreach (var sm in swapMaterials)
					{
						if (sm) sm.shader = normal;
					}

					TimeProvider.UnsetDefaultProvider();
				}

				override public void OnBack()
				{
				}


				private enum E_PvPStartColorType
				{
					Red,
					Green,
					Blue,
					Yellow
				}


				private void FinishProcess()
				{
					GameUI.Instance.Unlock();

					this.facade.StartNormal();

					Enter<InGameState>();
				}

				/// <summary>
				/// The intro of a battle: the camera goes to the player's own office, the players'
				/// buildings appear channel by channel (OnUpdateBuildingAppear0 to 3), the start logo
				/// shows during the countdown, and the battle starts once the countdown and the
				/// battle's opening instructions are over.
				/// </summary>
				private IEnumerator Process()
				{
					Building own;
					if (this.offices.TryGetValue(Session.current.user, out own)) {
						// The camera move is not awaited and runs alongside the first appear
						// phase.
						this.gridCamera.MoveTo(GridFacade.GridToWorld(own.pos), 0.5f, President.Tweening.Methods.easeOutQuad);
					}

					// iTween calls each method by name with values from 0 to 1 over 0.5 s. The
					// loop waits the same 0.5 s, so the phases run back to back, two seconds in
					// all. Renaming a callback breaks its phase without a compile error.
					foreach (var phase in new[] { "OnUpdateBuildingAppear0", "OnUpdateBuildingAppear1", "OnUpdateBuildingAppear2", "OnUpdateBuildingAppear3" }) {
						iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdate", phase));
						yield return new WaitForSeconds(0.5f);
					}

					this.logo.SetActive(true);
					StartCoroutine(UpdateSEAndTimer());
					// Returns about four seconds after the logo appears, when UpdateSEAndTimer
					// sets the flag.
					while (!this.isValidGameStart) {
						yield return null;
					}
					this.logo.SetActive(false);

					while (President.Tutorial.TutorialController.Instance.processing) {
						yield return null;
					}
				}

				private IEnumerator UpdateSEAndTimer()
				{
					// Three identical sounds one second apart, then the start sound. The flag is
					// set one second after that.
					Singleton<SoundManager>.Instance.PlaySE("019_e_pvp_countdown");

					yield return new WaitForSeconds(1f);

					Singleton<SoundManager>.Instance.PlaySE("019_e_pvp_countdown");

					yield return new WaitForSeconds(1f);

					Singleton<SoundManager>.Instance.PlaySE("019_e_pvp_countdown");

					yield return new WaitForSeconds(1f);

					Singleton<SoundManager>.Instance.PlaySE("020_e_pvp_start");

					yield return new WaitForSeconds(1f);
					this.isValidGameStart = true;
				}



				private void OnUpdateBuildingAppear0(float value)
				{
				
					// Written to every swapped material on each update so the shader reveals the
					// first channel.
					pvpRate.x = value;
				
					foreach (var sm in this.swapMaterials)
					{
						if (sm)
							sm.SetVector("_PvPColorRate", pvpRate);
					}
				}

				private void OnUpdateBuildingAppear1(float value)
				{
					// Each phase pins the previous channel to 1 in case its tween stopped short.
					// Halfway through this phase the rate is (1, 0.5, 0, 0).
					pvpRate.x = 1f;
					pvpRate.y = value;
				
					foreach (var sm in this.swapMaterials)
					{
						if (sm) 
							sm.SetVector("_PvPColorRate", pvpRate);
					}
				}

				private void OnUpdateBuildingAppear2(float value)
				{
					pvpRate.y = 1f;
					pvpRate.z = value;
				
					foreach (var sm in this.swapMaterials)
					{
						if (sm)
							sm.SetVector("_PvPColorRate", pvpRate);
					}
				}

				private void OnUpdateBuildingAppear3(float value)
				{
				
					pvpRate.z = 1f;
					pvpRate.w = value;
				
					foreach (var sm in this.swapMaterials)
					{
						if (sm) 
							sm.SetVector("_PvPColorRate", pvpRate);
					}
				}
			}
		}
    }
}
