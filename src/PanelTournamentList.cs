using
President.Localizable;
using
President.Localizable.Tournament;

using President.Models;
using President.Models.Defs;
using
President.Net.Request;
using
President.Net.Response;
using President.Views;


using UnityEngine;

[UnselectGrid, IgnoreWhenNotReady]
public class PanelTournamentList : BasicPanel {
}
