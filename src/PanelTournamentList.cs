using President.Models;
using President.Models.Defs;
using President.Views;


using UnityEngine;

[UnselectGrid, IgnoreWhenNotReady]
public class PanelTournamentList : BasicPanel {
}
