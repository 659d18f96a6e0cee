/*
 * Fills one row of the PvP result ranking. Setup must run before Start, because Start reads the
 * isMyself and visitor values it stores. Start gets the row's view model from the BindingContext
 * on the same object. It then looks up the user's entry in the PvP rank list and stops early if
 * either is missing. Cleanup disposes the view model.
 */
using UnityEngine;

using President.Models;
using President.ViewModels;
using President.Binders;

using President.Grid;

public class PvPResultRankingTab : MonoBehaviour
{
		private PanelPvPResultRanking parentPanel;
		
		private bool isMyself;
		private Visitor visitor;
		private RankedUserModel userModel;
		private RankingEntryViewModel viewModel;
		
		[SerializeField]
		private tk2dSprite rankIcon;
		[SerializeField]
		private FaceIcon visitorIcon;
		[SerializeField]
		private TextMeshHelper nameText;
	
		[SerializeField]
		private Button button;
		public Button Button { get { return button; } }
	
		private BindingContext bindingContext;
	
		public void Setup (PanelPvPResultRanking parentPanel, bool isMyself, RankedUserModel rankedUserModel, Visitor visitor)
		{
				this.parentPanel = parentPanel;
				this.isMyself = isMyself;
				this.visitor = visitor;
				userModel = rankedUserModel;
		}

		// Use this for initialization
		void Start ()
		{
				bindingContext = GetComponent<BindingContext> ();

				viewModel = bindingContext.viewModel as RankingEntryViewModel;

				if (viewModel == null)
						return;

				// The outline colour comes from the user's entry in the PvP rank list; without
				// that entry the rest of the styling is skipped.
				var searchTab = GameUI.Instance.MultiUI.PvPRankList.SearchTab(Session.current.SearchUserModelFromId(viewModel.user.userId));
		
				if (searchTab == null)
						return;
				nameText.outlineColor = searchTab.GetNameColor ();
				nameText.SetColor (isMyself ? Color.yellow : nameText.textMesh.color);

				// Rank is padded to two digits, so rank 3 selects "CB_UI_Icon_BattleRank03_A_001".
				rankIcon.SetSprite ("CB_UI_Icon_BattleRank" + viewModel.rank.ToString ("00") + "_A_001");
		
				visitorIcon.Setup (visitor);
		}

		// Update is called once per frame
		void Update ()
		{
		
		}
	
		private void OnPushFollow (Button button)
		{
				if (parentPanel == null)
						return;

				// The button is hidden at once, before the follow request finishes, and hidden
				// again in the callback before the UI is marked dirty for refresh.
				button.gameObject.SetActive (false);
				UserRelationshipModel.SetFollow (userModel.id, true, _ => {
						button.gameObject.SetActive (false);
						GameUI.Instance.viewModel.SetDirty ();
				});	
		}

		public void Cleanup ()
		{
				if (viewModel != null) {
						viewModel.Dispose ();
				}
		}
}
