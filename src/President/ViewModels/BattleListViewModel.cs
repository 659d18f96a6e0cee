/*
 * Lists tournaments as battle tabs and routes each tab's play and info actions. Both actions first
 * record the tab's tournament as selectedTournament. Play then runs the tutorial instruction found
 * by the tournament's instruction key and calls onPlayStartComplete. When no instruction asset is
 * found, it calls OnForward instead.
 */
namespace President.ViewModels
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using President.Models;
	using President.Tutorial;

	public class BattleListViewModel : BasicViewModel
	{
		public Action onPlayStartComplete;
		public Command OnForward = () => { };
		public Command OnInfo = () => { };
		public Command OnDeckEdit = () => { };
		public Command OnTutorial = () => { };
		public BattleListViewModel(IEnumerable<TournamentModel> tournament)
		{
			battles = tournament.Select(tour => new BattleTabViewModel(tour, this)).ToList();
			foreach (var i in battles)
			{
				// Copies the loop variable so that each handler captures its own tab rather than a
				// variable shared by the loop in older C# language versions.
				var tour = i;
				i.OnPlay += () =>
				{
					selectedTournament = tour.model;
					var instructionKey = SerializableAsset<Instructions>.Get(selectedTournament.instructionKey);
					if (instructionKey != null)
					{
						TutorialController.Instance.ExecuteInstruction(instructionKey);
						// onPlayStartComplete is optional and is skipped when it is unset.
						if (onPlayStartComplete != null) onPlayStartComplete();
					}
					else
					{
						OnForward();
					}
				};
				i.OnInfo += () =>
				{
					selectedTournament = tour.model;
					OnInfo();
				};
			}
		}

		public TournamentModel selectedTournament { get; private set; }

		public List<BattleTabViewModel> battles { get; private set; }

		public bool IsShowDeckEditButton { get { return true; } }

		public bool IsShowTutorialButton { get { return true; } }
	}
}
