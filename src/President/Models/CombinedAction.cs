/*
 * Bundles several actions into one action that is serialized as a single "actions" list, so they
 * travel and are handled together. PresidentAction.Combine wraps the first action here, and each
 * later Combine call appends another. The sync and success callbacks fan out to the children in
 * list order. The bundle keeps the scene of the last CompleteSceneAction that was added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
	[PresidentActionAttribute(ActionType.Combined, "同一のトランザクションで実行されるアクションのブロック")]
	[MultiPlayActionAttribute(false)]
	public class CombinedAction : PresidentAction
	{
		public CombinedAction() : base() { }
		
		public CombinedAction(PresidentAction action) : base()
		{
			// The owner type is copied only here; after the parameterless constructor it stays at
			// USER, the enum's default.
			m_ownerUserType = action.ownerUserType;
			m_actions.Add(action);
			TryAttachScene(action);
		}
		
		public override PresidentAction.OwnerUserType ownerUserType
		{
			get { return m_ownerUserType; }
		}

		public List<PresidentAction> actions
		{
			get { return m_actions; }
		}
		
		public override PresidentAction Combine(PresidentAction other)
		{
			actions.Add(other);
			TryAttachScene(other);
			return this;
		}

		public override bool IsCombinable(PresidentAction action)
		{
			// Accepts at most 100 children, and only an action that the last child would itself
			// combine with, such as the next collecting action by the same user.
			return (actions.Count < s_combineMax) && actions.Last().IsCombinable(action);
		}
		
		public void TryAttachScene(PresidentAction action)
		{
			var completeSceneAction = action as CompleteSceneAction;
			if (completeSceneAction != null)
			{
				m_scene = completeSceneAction.scene.Reference;
			}
		}
		
		public override void FailSync()
		{
			actions.ForEach(x => x.FailSync());
		}

		public override void SuccessSync()
		{
			actions.ForEach(x => x.SuccessSync());
		}

		public override void Success()
		{
			actions.ForEach(x => x.Success());
		}

		public override float GetDelayTolerance()
		{
			return actions.Select(x => x.GetDelayTolerance()).MinOrDefault(x => x);
		}

		public void FinishAll()
		{
			actions.ForEach(x => x.Success());
		}

		/// <summary>
		/// チュートリアルの文脈でCombineされた場合にそのシーンのID
		/// </summary>
		[Optional, SerializableField("sceneId", "チュートリアルの文脈でCombineされた場合にそのシーンのID")]
		Def<SceneDef>.Ref m_scene;

		private static readonly int s_combineMax = 100;
		private PresidentAction.OwnerUserType m_ownerUserType;
		[SerializableField("actions")]
		protected List<PresidentAction> m_actions = new List<PresidentAction>();
	}
}
