using System.Collections.Generic;
using System.Linq;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.ViewModels;

namespace President.Models
{
/// <summary>
/// Extension helpers that apply saved decks to a user and count target buildings.
/// </summary>
internal static class DeckExtensions {
	public
	static
	void
	ApplyDeck(this UserModel user, List<Deck> decks)
	{
		if (user.deck != null) {

			for (
				int m = 0;
				m < user.decks.Count;
				m++
			) {
				// Saved decks are paired with the user's decks by index, so decks needs at least
				// as many entries as user.decks.
				user.decks[m].Apply(decks[m]);
			}

			// Saves once, after every deck has been applied.
			SingletonBehaviour<App.Main>.Instance.playerPrefsModel.Save();

		} else {
			
			Debug.LogError("deck not found", null);

		}

	}

	public
	static
	Dictionary<int, int>
	ToStorageDictionary(this IEnumerable<TargetBuildingViewModel> targets) {

		Dictionary<int, int> dic = new Dictionary<int, int> ();
		foreach (TargetBuildingViewModel model in targets.ToList ()) {
			
			int count;
			// For a new id, TryGetValue leaves count at 0, so the first target stores 1. Ids A, A, B
			// give {A: 2, B: 1}.
			dic.TryGetValue (model.model.id, out count);
			dic[model.model.id] = (count + 1);

		}

		return dic;
	}
}

}
