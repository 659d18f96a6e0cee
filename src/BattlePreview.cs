/*
 * Slides a battle preview panel in and out and fills its four rank columns with reward items. Show
 * and Hide record the resting local positions of the back button and preview on first use, then
 * tween them between those positions and 800 units off to the left (button) or top (preview).
 * SetRewardItems hides and forgets earlier items, then for each rank from 1 to 4 drops coin and
 * battle-point rewards, sorts the rest by order and passes them to SetReward.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using President;
using President.Models;
using President.ViewModels;

public partial class BattlePreview : BattleMiniPanel
{
	[SerializeField] private GameObject BackButton;
	[SerializeField] private GameObject Preview;

	public GameObject[] itemColumns;

	private Vector3 backButtonPos;
	private Vector3 previewPos;

	private bool initialized;

	public BattlePreview()
	{}

	/// <summary>
	/// Show and Hide call this only when initialized is false, so the first positions seen are kept
	/// as the resting ones.
	/// </summary>
	private void Init()
	{
		this.backButtonPos = this.BackButton.transform.localPosition;
		this.previewPos = this.Preview.transform.localPosition;

		this.initialized = true;
	}

	public override void Show ()
	{
		if (!this.initialized) this.Init();

		// Any running tween is stopped first so that an unfinished Show or Hide cannot keep
		// pulling against the new motion.
		iTween.Stop(this.BackButton);
		iTween.Stop(this.Preview);

		this.BackButton.transform.localPosition = this.backButtonPos + new Vector3(-800f, 0f);
		iTween.MoveTo(this.BackButton, iTween.Hash("position", this.backButtonPos, "time", 0.5f, "islocal", true));

		this.Preview.transform.localPosition = this.previewPos + new Vector3(0f, 800f);
		iTween.MoveTo(this.Preview, iTween.Hash("position", this.previewPos, "time", 0.5f, "islocal", true));
	}

	public override void Hide ()
	{
		if (!this.initialized) this.Init();

		iTween.Stop(this.BackButton);
		iTween.Stop(this.Preview);

		// The panel is snapped to its resting layout before sliding out, so Hide starts from there
		// even if a Show tween was cut short.
		this.ResetPosition();

		iTween.MoveTo(this.BackButton,
		              iTween.Hash(
			"position", this.backButtonPos + new Vector3(-800f, 0f),
			"time", 0.5f,
			"islocal", true
		));
		iTween.MoveTo(this.Preview,
		              iTween.Hash(
			"position", this.previewPos + new Vector3(0f, 800f),
			"time", 0.5f,
			"islocal", true
		));
	}

	private void ResetPosition()
	{
		this.BackButton.transform.localPosition = this.backButtonPos;
		this.Preview.transform.localPosition = this.previewPos;
	}

	private List<PrefabHolder<GameObject>> rewardItems = new List<PrefabHolder<GameObject>>();
	public void SetRewardItems(TournamentModel tournament, UserModel user)
	{
		foreach (PrefabHolder<GameObject> item in this.rewardItems)
		{
			item.SetActive(false);
		}
		this.rewardItems.Clear();

		// Column i shows rank i + 1, so itemColumns needs at least four entries.
		for (int i = 0; i < 4; ++i)
		{
			var rewards = tournament.rewards.Where(model => model.rank == i + 1);

			var notTicketRewards =
				from model in rewards
				where !(model.reward is CoinReward) && !(model.reward is BattlePointReward)
				orderby model.order
				select model.reward;

			this.SetReward(this.itemColumns[i], notTicketRewards, user);
		}
	}

	[SerializeField] private GameObject rewardItemPrefab;
	[SerializeField] private Vector3 rewardItemSpacing = new Vector3(0f, -60f, 0f);

	/// <summary>
	/// One reward item per reward, stacked down the column by rewardItemSpacing; each is kept in
	/// rewardItems so that the next SetRewardItems puts it back.
	/// </summary>
	private void SetReward(GameObject column, IEnumerable<Reward> rewards, UserModel user)
	{
		int index = 0;
		foreach (Reward reward in rewards)
		{
			// For example, the third reward (index 2) sits at 2 × (0, -60, 0) = (0, -120, 0) from
			// the column origin.
			Vector3 position = this.rewardItemSpacing * index++;
			var item = new PrefabHolder<GameObject>(this.rewardItemPrefab, instance =>
			{
				instance.transform.Setup(column.transform, position);
				instance.GetComponent<President.Binders.BindingContext>().SetViewModel(new BattleRewardViewModel(reward, user));
			});
			item.SetActive(true);
			this.rewardItems.Add(item);
		}
	}
}
