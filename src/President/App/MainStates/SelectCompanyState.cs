/*
 * Runs the company selection screen: on entry it plays looping music, then downloads and shows the
 * selection panel over a new background and fades in. Picking one of the two companies moves the
 * shared view model out of Idle and shows a secretary balloon, and cancel or back returns it to
 * Idle. Confirming reads the chosen company from that state, fades out, removes background and
 * panel, and enters PseudoOpeningState with the company and recommendation ids.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President.ViewModels;
using President.Binders;
using President.Models.Defs;

namespace President.App.MainStates
{
	public class SelectCompanyState : Base
	{
		President.ViewModels.SelectCompanyViewModel m_viewModel;
		/// <summary>
		/// Holder for the secretary balloon now shown; null until the first company is picked, and
		/// replaced on each new pick.
		/// </summary>
		PrefabHolder<GameObject> m_secretary = null;

		protected override void EnterImpl()
		{
			m_viewModel = new SelectCompanyViewModel();
			m_viewModel.OnOk = new Command(OnOk);
			m_viewModel.OnCancel = new Command(OnCancel);
			m_viewModel.OnSelectBill = new Command(OnSelectBill);
			m_viewModel.OnSelectZach = new Command(OnSelectZach);

			SoundManager.I.PlayBGM("cty_bgm_Roulette_loop", 1.0f);
			StartCoroutine(Initialize());
		}

		protected override void LeaveImpl()
		{
            SoundManager.I.StopBGM("cty_bgm_Roulette_loop", 1.0f);
		}

		/// <summary>
		/// Started from EnterImpl: the panel is prewarmed and the download awaited before anything
		/// is shown, so background and panel appear together just before the fade-in.
		/// </summary>
		IEnumerator Initialize()
		{
			var panelName = "SelectCompanyWindowPanel";
			PrewarmPanel(panelName);
			yield return WaitForDownload();

			// 背景描画.
			GameObject prefab = (GameObject)Instantiate(Resources.Load("Common/SelectCompanyBackground"));
            prefab.transform.parent = SingletonBehaviour<Main>.Instance.transform;
            prefab.transform.localPosition = Vector3.zero;
            prefab.transform.localRotation = Quaternion.identity;
            prefab.transform.localScale = Vector3.one;
            prefab.GetComponent<SelectCompanyBackground>().Setup(
				()=>
				{
				}
			);

			m_basePanel = panels.Show<BasicPanel>(panelName, m_viewModel);

			yield return Fade.Instance.In();
			yield return null;
		}

		void OnOk()
		{
			// The company must be read before the ChangeState below, because GetCompanyDef treats
			// any state other than ZachSelected, CompanySelected included, as the other company.
			CompanyDef company = GetCompanyDef();
			m_viewModel.ChangeState(SelectCompanyViewModel.State.CompanySelected);

			// Waits 1.2 seconds, then fades out; only after the fade ends are the background and
			// panel removed, and 0.1 seconds later the next state is entered.
			UnityUtils.InvokeAfterSeconds(this, 1.2f, () =>
			{
				Fade fade = SingletonBehaviour<Fade>.Instance;
				UnityUtils.InvokeAfterCoroutine(this, fade.Out(), () =>
				{
					SelectCompanyBackground background = SingletonBehaviour<SelectCompanyBackground>.Instance;
					background.Cleanup();
					Destroy(background.gameObject);

					m_basePanel.Hide();

					UnityUtils.InvokeAfterSeconds(this, 0.1f, () =>
					{
						// Stays 0 when the company has no recommendation.
						int recommendId = 0;
						if (company.recommendation != null)
						{
							recommendId = company.recommendation.id;
						}

						Core.StateMachineExtensions.State<Main>(manager).Enter<PseudoOpeningState>((s) =>
						{
							s.SetCompanyId(company.id, recommendId);
						});
					});
				});
			});
		}

		void OnCancel()
		{
			m_secretary.instance.GetComponent<EventBalloon>().FadeOutBottom();
			m_viewModel.ChangeState(SelectCompanyViewModel.State.Idle);
		}

		void OnSelectZach()
		{
			// Picks are accepted only from Idle, so a second tap while a balloon is up is ignored
			// until cancel or back.
			if(m_viewModel.m_state != President.ViewModels.SelectCompanyViewModel.State.Idle)
			{
				return;
			}
			m_viewModel.ChangeState(SelectCompanyViewModel.State.ZachSelected);

			CreateSecretary(true);
		}

		void OnSelectBill()
		{
			if (m_viewModel.m_state != President.ViewModels.SelectCompanyViewModel.State.Idle)
			{
				return;
			}
			m_viewModel.ChangeState(SelectCompanyViewModel.State.BillSelected);

			CreateSecretary(false);
		}

		void CreateSecretary(bool isRight)
		{
			if (m_secretary != null)
			{
				m_secretary.SetActive(false);
			}
			
			m_secretary = new PrefabHolder<GameObject>(Resources.Load("Panels/EventBalloon"), instance =>
			{
				instance.transform.parent = m_basePanel.transform;
				instance.transform.localPosition = Vector3.zero;
				instance.transform.localRotation = Quaternion.identity;
				instance.transform.localScale = Vector3.one;
				// isRight is true for the Zach pick and false for Bill, and the company comes from
				// the state the caller has just set.
				instance.GetComponent<BindingContext>().SetViewModel(new SecretaryViewModel(isRight, GetCompanyDef(), "Positive"));
				instance.GetComponent<EventBalloon>().FadeInBottom();
			});
			m_secretary.SetActive(true);
		}

		public override void OnBack()
		{
			if (m_secretary != null)
			{
				m_secretary.instance.GetComponent<EventBalloon>().FadeOutBottom();
			}
			m_viewModel.ChangeState(SelectCompanyViewModel.State.Idle);
		}

		CompanyDef GetCompanyDef()
		{
			// Every state other than ZachSelected, Idle included, yields the BillBanksCompanyId
			// definition.
			return m_viewModel.m_state != SelectCompanyViewModel.State.ZachSelected ?
				Def<President.Models.Defs.CompanyDef>.Get(Constants.BillBanksCompanyId) : Def<President.Models.Defs.CompanyDef>.Get(Constants.ZachGoldCompanyId);
		}
	}
}
