/*
 * Wraps one gacha entry for display. The constructor looks up the building definition for the
 * model's building id. The icon, count and info action then read from that definition or from the
 * model, and fall back to null or zero when the slot was built without a model.
 */
using Assets.President.ViewModels;
using Message;
using President.Models;
using President.ViewModels;
using UnityEngine;

namespace Assets.President.ViewModels
{
	public class GachaItemViewModel : ViewModel
	{
		GachaItemModel m_model;
		global::President.Models.Defs.BuildingDef m_def;

		public GachaItemViewModel( ViewModel vm, GachaItemModel model ) : base( vm )
		{
			// A null model marks an empty slot, and both fields then stay null; as a result num is
			// 0, image is null and isNum is false.
			if (model != null) {
				this.m_model = model;
				this.m_def = global::President.Def<global::President.Models.Defs.BuildingDef>.Get(model.buildingId);
			}
		}

		public GachaItemModel model {get {
				return this.m_model;
			}
		}

		public global::President.Models.Defs.BuildingDef def {get {
				return this.m_def;
			}
		}

		public int num {
			get { return m_model != null ? m_model.rate : 0;  }
		}

		public bool isNum {
			get {
				return image != null;
			}
		}

		public global::President.SpriteRepresentation image {
			get { 
				return ( m_def != null ) ? m_def.icon : null;
			}
		}

		public void OnInfo() {
			// Needs a non-null definition; it opens the info window panel on a temporary copy of
			// the definition's last parameter.
			var vm = new InfoWindowViewModel(this.m_def.GetLastParam().GetTemporary());
			global::President.SingletonBehaviour<global::President.Views.PanelManager>.Instance.Show<BasicPanel>("InfoWindowPanel", (ViewModel)vm);
		}
	}
}
