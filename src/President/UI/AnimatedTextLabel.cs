/*
 * Fades the TextMesh labels under m_target in and out alongside the AnimatedButtons on the same
 * GameObject, subscribing to its start events in Start. On show it writes the selected building's
 * name, or an empty string for a releasable building. It then tweens alpha from 0 to 1 over 0.3
 * seconds; on hide it tweens back to 0.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using President.Grid;
using Core;

namespace President.UI
{
	public class AnimatedTextLabel : MonoBehaviour
	{
		[SerializeField] private GameObject m_target;

		private List<TextMesh> m_texts;

        void Start()
        {
            this.m_texts = this.m_target.GetComponentsInChildren<TextMesh>().ToList();

            // Requires AnimatedButtons on this GameObject, since the subscriptions below
            // dereference it.
            var button_ctrl = this.GetComponent<AnimatedButtons>();
            button_ctrl.OnStartShow += OnStartShow;
            button_ctrl.OnStartHide += OnStartHide;
        }

        void OnStartShow()
        {
            // With no building selected, neither the text nor the alpha changes.
            if (SingletonBehaviour<GridInput>.Instance.selectedBuilding == null) {
                return;
            }

            this.EachText((t) => {
                t.SetText(SingletonBehaviour<GridInput>.Instance.selectedBuilding.buildingModel.def.isReleasable ? string.Empty : SingletonBehaviour<GridInput>.Instance.selectedBuilding.buildingModel.name, string.Empty);
            });

            // iTween calls UpdateAnimation by name, passing the alpha value.
            iTween.ValueTo(this.gameObject, iTween.Hash(
                "from",         0,
                "to",           1,
                "onupdate",     "UpdateAnimation",
                "time",         0.3f
            ));
        }

        void OnStartHide()
        {
            iTween.ValueTo(this.gameObject, iTween.Hash(
                "from",         1,
                "to",           0,
                "onupdate",     "UpdateAnimation",
                "time",         0.3f
            ));
        }

        private void EachText(Action<TextMesh> action)
        {
            foreach(var v in this.m_texts) {
                action(v);
            }
        }

        private void UpdateAnimation(float f)
        {
            this.EachText((t) => {
                t.color = new Color(t.color.r, t.color.g, t.color.b, f);
            });
        }
	}
}
