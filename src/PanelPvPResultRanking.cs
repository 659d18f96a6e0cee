/*
 * Fills a PvP result ranking table. Setup must come first: it stores the finish result and up to
 * six visitors. Start then gives each table row its rank entry, its visitor and whether it is the
 * player's own rank. Cleanup tears down the tabs and disposes the bound ResultViewModel.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Grid;
using President.Models.Apis.MultiPlay;
using President.ViewModels;
using President.Views;
using President.Binders;

public class PanelPvPResultRanking : Panel
{
    private FinishModel finish;

    [SerializeField]
    private Table table;

    private Visitor[] visitors = new Visitor[6];
    private PvPResultRankingTab[] tabs = new PvPResultRankingTab[6];

    public void Setup(FinishModel finish, Visitor[] visitors)
    {
        this.finish = finish;
        var i = 0;
        foreach (var visitor in visitors)
        {
            this.visitors[i] = visitor;
            i++;
        }
    }

    protected override void Start()
    {
        base.Start();
        if (table != null)
        {
            var index = 0;
            foreach (var gameObject in table.List)
            {
                tabs[index] = gameObject.GetComponent<PvPResultRankingTab>();
                // finish.rank is 1-based, so rank 3 marks the row at index 2 as the player's.
                tabs[index].Setup(this, (int)finish.rank - 1 == index, finish.ranks[index], visitors[index]);
                index++;
            }
        }
    }
    public void Cleanup()
    {
        foreach (var tab in tabs)
        {
            // Tabs stay null when there is no table or it has fewer than six rows, so those are
            // skipped.
            if (tab == null) continue;
            tab.Cleanup();
        }

        var binder = GetComponent<BindingContext>();
        if (binder == null) return;
        var viewModel = binder.viewModel as ResultViewModel;
        if (viewModel == null) return;
        viewModel.Dispose();
    }
}
