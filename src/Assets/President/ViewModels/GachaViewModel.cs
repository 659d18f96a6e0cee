/*
 * Drives the gacha screen. The constructor builds the featured-item list, the ball counter and a
 * 6-second rotation deadline. The view reads the current featured building through selected and
 * the properties derived from it, calls OnChange to advance the rotation and calls OnResetGacha to
 * refill the balls through the server. The weekly and monthly sets are the model's first two gacha
 * sets, and each read of weeklySet or monthlySet builds a new set view model. Every state change
 * is published with SetDirty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Assets.President.ViewModels;
using Message;
using President.Models;
using President.Models.Defs;
using President.ViewModels;
using UnityEngine;

namespace Assets.President.ViewModels
{
	public partial class GachaViewModel : ViewModel
	{
		/// <summary>
		/// Only decides which of isNormal and isEvent is true.
		/// </summary>
		public enum GachaType
		{
			NORMAL,
			EVENT,
		}

		GachaModel m_model;

		/// <summary>
		/// Featured items in display order, indexed by m_selectedIndex; every property that reads
		/// the selection needs this list to be non-empty.
		/// </summary>
		public List<GachaItemModel> m_featureOrder;

		GachaType m_type;

		bool m_isConnecting;

		PanelBuild m_parentPanel;
		/// <summary>
		/// Sums of every item's rate and maxRate, which gachaResetText shows as "current/max".
		/// </summary>
		int currentGachaBalls;
		int maxGachaBalls;
		public int   m_selectedIndex = 0;
		float m_changeTime;

		public GachaViewModel( GachaModel model, GachaType type = GachaType.NORMAL, ViewModel parent = null, PanelBuild parentPanel= null ) : base( parent )
		{
			Debug.Log("Gacha view model reset");
			m_model = model;
			m_type = type;
			m_parentPanel = parentPanel;
			// The first change falls due 6 seconds after construction, and OnChange pushes the
			// deadline back by the same amount each time.
			m_changeTime = Time.realtimeSinceStartup + 6f;

			//↓featuredOrderを昇順に並び替える　featuredOrderで表示される優先度を決める仕組み
			m_featureOrder = m_model.gachaItems.Where(i => i.featuredOrder > 0).OrderBy(i => i.featuredOrder).ToList();

			// Fallback for when no item has a positive featuredOrder: it takes up to three items,
			// the first weekly item and the first two monthly items, and skips empty slots.
			if (m_featureOrder.Count == 0) {
				if( weeklySet != null && weeklySet.items.Count > 0 && weeklySet.items[ 0 ].model != null ) {
					m_featureOrder.Add( weeklySet.items[ 0 ].model );
				}

				if( monthlySet != null && monthlySet.items.Count > 0 && monthlySet.items[ 0 ].model != null ) {
					m_featureOrder.Add( monthlySet.items[ 0 ].model );
				}

				if( monthlySet != null && monthlySet.items.Count > 1 && monthlySet.items[ 1 ].model != null ) {
					m_featureOrder.Add( monthlySet.items[ 1 ].model );
				}
			}
			// For example, rates 2, 0 and 3 with max rates 3, 2 and 3 give "5/8".
			currentGachaBalls = model.gachaItems.Select(x => x.rate).Sum();
			maxGachaBalls = model.gachaItems.Select(x => x.maxRate).Sum();
			SetDirty();
		}

		public GachaModel model {
			get { return m_model; }
		}

		public bool isNormal {
			get {
				return ( m_type == GachaType.NORMAL );
			}
		}

		public bool isEvent {
			get {
				return ( m_type == GachaType.EVENT );
			}
		}
		public string gachaResetText {
			get { return string.Format("{0}/{1}", currentGachaBalls, maxGachaBalls );
			}
		}
		public void OnResetGacha() {
			Debug.Log("Reset gacha");
			// Asks for confirmation only when some balls are missing; a full counter shows an
			// alert instead.
			if (currentGachaBalls != maxGachaBalls) {
				var message = GameString.GetString( Message.Common_msg.RESET_ROULETTE );
				GameUI.Instance.ShowConfirmPanel( message, () => {
					m_isConnecting = true;
					m_parentPanel.OnGachaResetLoading.Invoke();
					Singleton<HttpManager>.I.GachaReset( model.id, ( e, o ) => {
						m_parentPanel.OnEndGachaResetLoading.Invoke();
						if( e.hasError ) {
							GameUI.Instance.ShowAlertDialog( e, () => { } );
						}
						// Runs after the response whether or not it reported an error, and
						// restores every item's rate to its max locally so the counter reads
						// max/max.
						currentGachaBalls = maxGachaBalls;
						foreach (var item in model.gachaItems)
						{
							item.rate = item.maxRate;
						}

						Singleton<SoundManager>.I.PlaySE( "153_tap_deck_recommend" );
						SetDirty();
					} );


				}, () => { }
				);
			} else {
				var message = GameString.GetString( Message.Common_msg.ROULETTE_FULL );
				GameUI.Instance.ShowAlertDialog(message, () => { });
			}
		}

		public string title { get { return m_model.gachaName; } }
		public string end { get { return LanguageHelper.FormatDateTime( m_model.endDateTime ); } }
		public global::President.SpriteRepresentation sprite { get { return global::President.SpriteRepresentation.Common( m_model.bannerImg ); } }

		public global::President.SpriteRepresentation buttonImage { get { return global::President.SpriteRepresentation.Common( m_model.buttonImg ); } }

		public int cost { get { return m_model.needGold; } }

		public string description { get { return m_model.description; } }

		public GachaSetViewModel weeklySet { get { return m_model.gachaSets.Count <= 0 ? null : new GachaSetViewModel( m_model.gachaSets[ 0 ] ); } }
		public GachaSetViewModel monthlySet { get { return m_model.gachaSets.Count <= 1 ? null : new GachaSetViewModel( m_model.gachaSets[ 1 ] ); } }

		/// <summary>
		/// Returns the first row from 0 to 2 whose set contains a building id equal to the current
		/// featured item's, or -1 if none does. A row past the last set yields no items, so that
		/// row never matches.
		/// </summary>
		public int selectedIndex {
			get {
				int row = 0;
				var id = m_featureOrder[m_selectedIndex].buildingId;

				for (row = 0; row < 3; row++) {
					if (GetItemByRow (row).Any( i => i.buildingId == id )) {
						return row;
					}
				}

				return -1;
			}
		}

		/// <summary>
		/// The items of the set shown in the given row (row 0 the weekly set, row 1 the monthly
		/// set); empty for a row with no set.
		/// </summary>
		IEnumerable<GachaItemModel> GetItemByRow( int row ) {
			// Guards against both an index past the last set and a set whose item list is null.
			if( row >= m_model.gachaSets.Count || m_model.gachaSets[ row ].items == null ) {
				return Enumerable.Empty<GachaItemModel>();
			}
			return m_model.gachaSets[ row ].items;
		}

		public BuildingDef selected {
			get { return m_featureOrder[m_selectedIndex].building; }
		}

		/// <summary>
		/// Requires selected to be non-null.
		/// </summary>
		public bool selectedHasActiveSkill {
			get {
				return selected.activeSkill != null;
			}
		}

		public string selectedTitle {
			get { return selected != null ? selected.name : string.Empty; }
		}

		public string selectedDescription {
			get {
				if( selected != null && selected.activeSkill != null ) {
					return selected.activeSkill.GetDescription();
				} else {
					return string.Empty;
				}
			}
		}

		public global::President.SpriteRepresentation selectedSpecialist {
			get {
				var building = selected;
				// Takes the tall staff image from the active skill's description definition; the
				// result is null when the building has no active skill.
				return ( building.activeSkill != null ) ? building.activeSkill.descDef.staff.tallImage : null;
			}
		}

	    public TimeSpan changeTime {
            // Time left until the next change, clamped at zero once the deadline has passed.
            get { return TimeSpan.FromSeconds(Mathf.Max(0, m_changeTime-Time.realtimeSinceStartup) );}
	    }

		public void OnChange() {
			// Wraps around, so with 3 featured items the index goes 0, 1, 2, 0. At least one
			// featured item is needed, because modulo by zero throws.
			m_selectedIndex = (m_selectedIndex + 1)%m_featureOrder.Count;
			m_changeTime = Time.realtimeSinceStartup + 6f;
			SetDirty();
		}
	}
}
