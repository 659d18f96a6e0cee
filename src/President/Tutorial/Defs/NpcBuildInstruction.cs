/*
 * Tutorial step that makes a given user start one building from a store definition at the first
 * free spot inside a configured area. It scans board positions, skips those outside the area or
 * failing the facade's placement test, and runs a start-building action at the first one that
 * passes. The new building model is then marked as protected from NPCs. If no position qualifies,
 * nothing is built.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using President.Grid;
using President.Models;
using President.Views;
using President.ViewModels;
using President.Models.Defs;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// NPCに建設させる
    /// </summary>
    [SubClass(TutorialInstructionType.NPC_BUILD)]
    [DescribeAttribute("NPC/建物を建てさせる")]
    public class NpcBuildInstruction : TutorialInstruction
    {
        [SerializableField("userId", "ユーザId")]
        Models.Users.Ref m_user;

        [SerializableField("storeId", "建物のストアID")]
        Def<StoreBuildingDef>.Ref m_store;

        [SerializableField("area", "範囲")]
        RectArea m_area;

        [Optional]
        [SerializableField("ignoreBuyable", "購入上限を無視するか")]
        bool m_ignoreBuyable;

        public NpcBuildInstruction()
        {
        }
        
        public override void Execute(TutorialController controller)
        {
            var building = m_store.Value.building;

            // A temporary model built from the building's default parameters is passed to the
            // placement check as its list of other buildings.
            var anotherBuildings = new List<IBuildingModel>() { new TemporaryBuildingModel(building.defaultParam) };
            var user = Session.current.RetrieveUser(m_user.id);
            // The loop indices run from 25 to 74 and are taken mod 50, so each axis is scanned as
            // 25..49 and then 0..24. For example, tx 25 gives x 25, tx 50 gives x 0 and tx 74
            // gives x 24.
            for(int tx = 25; tx < 75; tx++) {
                for(int ty = 25; ty < 75; ty++) {
                    var boardPos = new Vector2((tx % 50), (ty % 50));

                    if(!m_area.Contains(boardPos)) {
                        continue;
                    }

                    if(facade.IsPlacable(new RectArea(boardPos, building.shape), anotherBuildings, false, false, m_ignoreBuyable)) {
                        var act = UserActionExecutions.Execute(user, new StartBuildingAction(PriceModel.Empty, m_store.Value, (int)boardPos.x, (int)boardPos.y, false, true));
                        var model = act.generatedModel.GetValue(Session.current.buildings);
                        model.protectFromNpc = true;
                        // Returns after the first placement, so at most one building is started
                        // for each execution.
                        return;
                    }
                }
            }
        }
    }
}
