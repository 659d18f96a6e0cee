/*
 * Collects the settings blocks of the building handlers in one ScriptableObject asset. Every field
 * except color holds the nested Params class of the handler named by its type; color holds a
 * BuildingColors value. Handlers read their own block through a parameters reference, as
 * SpriteEffectController and TroubleEffectController do, and return null materials or icons when
 * that reference is missing. A new handler setting needs a Params class on the handler, a field
 * here, and a value assigned in the asset.
 */
using UnityEngine;

namespace President.Grid {
public class BuildingParameters : ScriptableObject {
    public AreaEffectDisplayController.Params               areaEffectDisplayController;
    public BadStatusInfoController.Params                   badStatusInfoController;
    public BuildingBarController.Params                     buildingBarController;
    public BuildingInfoController.Params                    buildingInfoController;
    public BuyoutController.Params                          buyoutController;
    public CompleteEffectController.Params                  completeEffectController;
    public MovingConstPresenter.Params                      movingCostPresenter;
    public PowerSupplyPresenter.Params                      powerSupplyPresenter;
    public ProduceController.Params                         produceController;
    public PromotionController.Params                       promotionController;
    public RescueController.Params                          rescueController;
    public RewardEffectController.Params                    rewardEffectController;
    public SpriteEffectController.Params                    spriteEffectController;
    public BuildingAnimationPlayer.Params                   buildingAnimationPlayer;
    public PopulationVisualizer.Params                      populationVisualizer;
    public OwnerNamePresenter.Params                        ownerNamePresenter;
    public BrokenController.Params                          brokenController;
    public DebugHandler.Params                              debugHandler;
    public BuildingColors                                   color;
    public ActiveSkillController.Params                     activeSkillController;
    public TroubleEffectController.Params                   troubleEffectController;
    public HuntController.Params                            huntController;
    public BuildingHandlers.HelpController.Params           helpController;
    public BuildingAttackEffectController.Params            attackEffectController;
}
} // president.grid namespace
