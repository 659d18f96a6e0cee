/*
 * Tracks population-change animations that are still in progress and sums their pending amounts
 * into peopleOffset. RequestVisualize starts one coroutine per change, which records the negated
 * difference, notifies the user model, fires the visualizer, and waits for it to finish. When the
 * visualizer finishes, the coroutine moves it into the completed dictionary. A later Update drains
 * that dictionary, removes the entries, recomputes the offset, notifies again, and plays the
 * summed effect. IsIdle is false while a visualizer is running or completed entries are still
 * waiting for Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using President.Models;

namespace President.Grid
{
	/// <summary>人口増減視覚化コントローラー</summary>
	public class PopulationVisualizationController : SingletonBehaviour<PopulationVisualizationController>
	{
		/// <summary>増減している視覚化器</summary>
		Dictionary<PopulationVisualizer, int> m_visualizers = new Dictionary<PopulationVisualizer, int>();
		/// <summary>
		/// Maps each finished visualizer to its final change. Visualize fills it, and Update drains
		/// it.
		/// </summary>
		Dictionary<PopulationVisualizer, int> m_completedVisualizers = new Dictionary<PopulationVisualizer, int>();

		/// <summary>増減している視覚化器</summary>
		public Dictionary<PopulationVisualizer, int> Visualizers { get { return m_visualizers; } }
		public Dictionary<PopulationVisualizer, int> CompletedVisualizers { get { return m_completedVisualizers; } }
		/// <summary>人口増減の合計数</summary>
		public int peopleOffset { get; private set; }

		/// <summary>視覚化をリクエスト</summary>
		public void RequestVisualize(PopulationVisualizer visualizer, int from, int to) {
			// An unchanged value starts no animation and leaves peopleOffset as it is.
			if (from == to) {
				return;
			}
			StartCoroutine(Visualize(visualizer, from, to));
		}

		/// <summary>表示中の値に基く値を再計算</summary>
		void UpdateValue() {
			var sum = 0;
			foreach (var visualizer in m_visualizers.Keys) {
				// Destroyed Unity objects test false and are left out of the sum.
				if (visualizer) {
					var value = m_visualizers[visualizer];
					sum += value;
				}
			}
			peopleOffset = sum;
		}

		/// <summary>視覚化</summary>
		IEnumerator Visualize(PopulationVisualizer visualizer, int from, int to) {
			visualizer.context++;
			var count = to - from;

			// The change is stored negated: going from 100 to 130 stores -30. A repeated request
			// for the same visualizer overwrites its entry.
			m_visualizers[visualizer] = -count;
			UpdateValue();
			Session.current.self.Emit(UserModel.EventType.ALL);

			visualizer.Shot(count);
			while (!visualizer.isComplete) {
				yield return new WaitForEndOfFrame();
			}
			
			// If a visualizer completes twice before Update runs, only the later count is kept.
			if (m_completedVisualizers.ContainsKey(visualizer)) {
				m_completedVisualizers[visualizer] = count;
			} else {
				m_completedVisualizers.Add(visualizer, count);
			}
		}

		/// <summary>update</summary>
		void Update() {
			if (m_completedVisualizers.Count > 0) {
				var count = 0;
				// Each completed visualizer is removed from the active set, so UpdateValue no
				// longer counts it.
				foreach (var item in m_completedVisualizers) {
					count += item.Value;
					m_visualizers[item.Key] = 0;
					m_visualizers.Remove(item.Key);
				}
				UpdateValue();
				Session.current.self.Emit(UserModel.EventType.ALL);

				if (count != 0) {
					// For example, completed changes of +30 and -10 play an effect of 20. If the
					// changes cancel out, no effect plays.
					GameUI.Instance.PlayPopulationEffect(count);
				}

				m_completedVisualizers.Clear();
			}
		}

		/// <summary>暇か否か</summary>
		public bool IsIdle() {
			// Any visualizer that has not finished keeps the controller busy, even if it was
			// destroyed.
			foreach (var item in m_visualizers) {
				if (!item.Key.isComplete) {
					return false;
				}
			}
			if (m_completedVisualizers.Count > 0) {
				return false;
			}
			return true;
		}
	}
}
