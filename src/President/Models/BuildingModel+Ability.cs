/*
 * Holds the construction and production speed multipliers and the list of passive skills now in
 * effect. It can also reset the collection, completion and build-start times together.
 * timeElapsedForCompletion scales real time by speed, and timeElapsedForProduce scales it by
 * speedForProduce. Skill checks across the class read availablePassiveSkills.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace President.Models
{
	public partial class BuildingModel
	{
		/// <summary>
		/// Defaults to 1, so elapsed build time equals real time until SetCompleteInfo replaces it.
		/// </summary>
		protected float m_speed = 1f;
		/// <summary>
		/// 建設の速度.
		/// </summary>
		public float speed {
			get {
				return m_speed;
			}
			set {
				m_speed = value;
			}
		}

		protected float m_speedForProduce = 1f;
		/// <summary>
		/// 生成の速度.
		/// </summary>
		public float speedForProduce {
			get {
				return m_speedForProduce;
			}
			set {
				m_speedForProduce = value;
			}
		}

		/// <summary>
		///  各能力を所持しているか否かで保持・必要か判断する
		/// </summary>
		protected List<President.Models.Defs.BuildingPassiveSkill> m_availablePassiveSkills = new List<President.Models.Defs.BuildingPassiveSkill> ();
		/// <summary>
		///  available PassiveSkill.
		/// </summary>
		/// <value>The available passive skills.</value>
		public List<President.Models.Defs.BuildingPassiveSkill> availablePassiveSkills {
			get {
				return m_availablePassiveSkills;
			}
			set {
				m_availablePassiveSkills = value;
			}
		}

		/// <summary>
		/// 回収・完成・建設開始の時間を現在時刻にリセットする
		/// </summary>
		public void ResetTimeParameters() {
			// All three get the same instant, so the coin timer restarts now and the stored
			// completion time becomes valid at once.
			this.m_collectedAt  = TimeProvider.time;
			this.m_completedAt  = TimeProvider.time;
			this.m_buildStartedAt = TimeProvider.time;
		}
	}
}
