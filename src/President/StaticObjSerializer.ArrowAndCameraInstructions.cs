/*
 * Fills keys 660 through 699 of the shared static typeTable. Each key gets a ClassInfo with three
 * parts: a parameterless factory that returns a new instance as object, a factory that builds a
 * List of that exact type from the argument it is handed, and the Type itself. RegisterTypeTable33
 * writes the first twenty keys and RegisterTypeTable34 the next twenty. The two ranges do not
 * overlap, so the methods can run in either order, but typeTable must already exist before either
 * runs. Both methods only assign and never read, so calling one again just replaces its entries
 * with equivalent new ones.
 */
using System.Collections.Generic;
using President.Tutorial.Defs;

namespace President
{
    public partial class StaticObjSerializer
    {
        /// <summary>
        /// Registers keys 660 to 679. In both methods shown, the method number times twenty gives
        /// the first key (33 × 20 = 660), and the block stops one short of the next multiple of
        /// twenty (679).
        /// </summary>
        private static void RegisterTypeTable33()
        {
            // Key 660 is the only entry in this file whose constructor yields null rather than an
            // instance. A caller asking for a new object under 660 therefore receives null and has
            // to handle that case. listConstructor and type still behave normally for
            // ArrowInstruction, so lists of it can be built and the Type can be looked up.
            typeTable[660] = new ClassInfo { 
              constructor     = () => { return (object)null; },
              listConstructor = (x) => { return (object)new List<ArrowInstruction>(x); },
              type            = typeof(ArrowInstruction)
            };
            // From here on, every constructor delegate calls the parameterless constructor of its
            // class, so each of these classes needs one to compile. The explicit object cast gives
            // every lambda the same return type whatever the concrete class is.
            typeTable[661] = new ClassInfo { 
              constructor     = () => { return (object)new ArrowOnUIInstruction(); },
              listConstructor = (x) => { return (object)new List<ArrowOnUIInstruction>(x); },
              type            = typeof(ArrowOnUIInstruction)
            };
            // listConstructor hands x straight to the List<T> constructor. Whatever that
            // constructor accepts or rejects for x applies unchanged. The list it returns is typed
            // to the exact registered class, not to a shared base type.
            typeTable[662] = new ClassInfo { 
              constructor     = () => { return (object)new ArrowOnStoreCategoryInstruction(); },
              listConstructor = (x) => { return (object)new List<ArrowOnStoreCategoryInstruction>(x); },
              type            = typeof(ArrowOnStoreCategoryInstruction)
            };
            typeTable[663] = new ClassInfo { 
              constructor     = () => { return (object)new ArrowOnStoreItemInstruction(); },
              listConstructor = (x) => { return (object)new List<ArrowOnStoreItemInstruction>(x); },
              type            = typeof(ArrowOnStoreItemInstruction)
            };
            // Keys in this block run consecutively with no gaps. A new type added here would need
            // a key outside 660 to 699, or it would overwrite an existing entry, because assigning
            // to a key that is already filled replaces the earlier ClassInfo.
            typeTable[664] = new ClassInfo { 
              constructor     = () => { return (object)new ArrowOnBuildingInstruction(); },
              listConstructor = (x) => { return (object)new List<ArrowOnBuildingInstruction>(x); },
              type            = typeof(ArrowOnBuildingInstruction)
            };
            typeTable[665] = new ClassInfo { 
              constructor     = () => { return (object)new ArrowOnSkillBuildingInstruction(); },
              listConstructor = (x) => { return (object)new List<ArrowOnSkillBuildingInstruction>(x); },
              type            = typeof(ArrowOnSkillBuildingInstruction)
            };
            // type must name the same class that constructor creates and that listConstructor's
            // list holds. The three fields are kept in step by hand in every entry, so changing
            // the class on one of them means changing the other two as well.
            typeTable[666] = new ClassInfo { 
              constructor     = () => { return (object)new ArrowOnGridInstruction(); },
              listConstructor = (x) => { return (object)new List<ArrowOnGridInstruction>(x); },
              type            = typeof(ArrowOnGridInstruction)
            };
            typeTable[667] = new ClassInfo { 
              constructor     = () => { return (object)new ArrowOnBuildingBalloonInstruction(); },
              listConstructor = (x) => { return (object)new List<ArrowOnBuildingBalloonInstruction>(x); },
              type            = typeof(ArrowOnBuildingBalloonInstruction)
            };
            typeTable[668] = new ClassInfo { 
              constructor     = () => { return (object)new ArrowOnMobInstruction(); },
              listConstructor = (x) => { return (object)new List<ArrowOnMobInstruction>(x); },
              type            = typeof(ArrowOnMobInstruction)
            };
            // Where an entry lands is decided only by the number in brackets, not by the class
            // name or the position of the assignment. Moving this block elsewhere in the method
            // would change nothing.
            typeTable[669] = new ClassInfo { 
              constructor     = () => { return (object)new ClearArrowsInstruction(); },
              listConstructor = (x) => { return (object)new List<ClearArrowsInstruction>(x); },
              type            = typeof(ClearArrowsInstruction)
            };
            typeTable[670] = new ClassInfo { 
              constructor     = () => { return (object)new WaitForDeployAttackerInstruction(); },
              listConstructor = (x) => { return (object)new List<WaitForDeployAttackerInstruction>(x); },
              type            = typeof(WaitForDeployAttackerInstruction)
            };
            typeTable[671] = new ClassInfo { 
              constructor     = () => { return (object)new EnterPromotionStateInstruction(); },
              listConstructor = (x) => { return (object)new List<EnterPromotionStateInstruction>(x); },
              type            = typeof(EnterPromotionStateInstruction)
            };
            typeTable[672] = new ClassInfo { 
              constructor     = () => { return (object)new BalloonFalse(); },
              listConstructor = (x) => { return (object)new List<BalloonFalse>(x); },
              type            = typeof(BalloonFalse)
            };
            // Similar class names still get separate keys and separate list types.
            // List<BalloonFalse> and List<BalloonFalseALL> are unrelated generic types, so a list
            // built under one key cannot be used where the other is expected.
            typeTable[673] = new ClassInfo { 
              constructor     = () => { return (object)new BalloonActive(); },
              listConstructor = (x) => { return (object)new List<BalloonActive>(x); },
              type            = typeof(BalloonActive)
            };
            typeTable[674] = new ClassInfo { 
              constructor     = () => { return (object)new BalloonFalseALL(); },
              listConstructor = (x) => { return (object)new List<BalloonFalseALL>(x); },
              type            = typeof(BalloonFalseALL)
            };
            typeTable[675] = new ClassInfo { 
              constructor     = () => { return (object)new BalloonActiveALL(); },
              listConstructor = (x) => { return (object)new List<BalloonActiveALL>(x); },
              type            = typeof(BalloonActiveALL)
            };
            typeTable[676] = new ClassInfo { 
              constructor     = () => { return (object)new AddBuildTimeInstructions(); },
              listConstructor = (x) => { return (object)new List<AddBuildTimeInstructions>(x); },
              type            = typeof(AddBuildTimeInstructions)
            };
            typeTable[677] = new ClassInfo { 
              constructor     = () => { return (object)new AddActiveSkillTimeInstructions(); },
              listConstructor = (x) => { return (object)new List<AddActiveSkillTimeInstructions>(x); },
              type            = typeof(AddActiveSkillTimeInstructions)
            };
            typeTable[678] = new ClassInfo { 
              constructor     = () => { return (object)new BuildingEffectInstruction(); },
              listConstructor = (x) => { return (object)new List<BuildingEffectInstruction>(x); },
              type            = typeof(BuildingEffectInstruction)
            };
            // Key 679 closes this method's block; 680 is the first key written by
            // RegisterTypeTable34.
            typeTable[679] = new ClassInfo { 
              constructor     = () => { return (object)new BuildingSpriteInstruction(); },
              listConstructor = (x) => { return (object)new List<BuildingSpriteInstruction>(x); },
              type            = typeof(BuildingSpriteInstruction)
            };
        }

        /// <summary>
        /// Registers keys 680 to 699 by the same rule: 34 × 20 = 680, and the last key, 699, sits
        /// one below 35 × 20 = 700.
        /// </summary>
        private static void RegisterTypeTable34()
        {
            // Each constructor in this method returns a fresh object on every call. Two calls
            // under the same key never return the same reference, so callers can fill one instance
            // without affecting another.
            typeTable[680] = new ClassInfo { 
              constructor     = () => { return (object)new CameraMoveInstruction(); },
              listConstructor = (x) => { return (object)new List<CameraMoveInstruction>(x); },
              type            = typeof(CameraMoveInstruction)
            };
            typeTable[681] = new ClassInfo { 
              constructor     = () => { return (object)new CameraMoveBuildingInstruction(); },
              listConstructor = (x) => { return (object)new List<CameraMoveBuildingInstruction>(x); },
              type            = typeof(CameraMoveBuildingInstruction)
            };
            typeTable[682] = new ClassInfo { 
              constructor     = () => { return (object)new CameraMoveSkillBuildingInstruction(); },
              listConstructor = (x) => { return (object)new List<CameraMoveSkillBuildingInstruction>(x); },
              type            = typeof(CameraMoveSkillBuildingInstruction)
            };
            // The order of the entries inside a method has no effect on the outcome, because each
            // assignment writes a different key. Only a repeated key would make the later
            // assignment win.
            typeTable[683] = new ClassInfo { 
              constructor     = () => { return (object)new GridInputSelectFieldInstruction(); },
              listConstructor = (x) => { return (object)new List<GridInputSelectFieldInstruction>(x); },
              type            = typeof(GridInputSelectFieldInstruction)
            };
            typeTable[684] = new ClassInfo { 
              constructor     = () => { return (object)new CameraShakeInstruction(); },
              listConstructor = (x) => { return (object)new List<CameraShakeInstruction>(x); },
              type            = typeof(CameraShakeInstruction)
            };
            typeTable[685] = new ClassInfo { 
              constructor     = () => { return (object)new ViewModeOnInstruction(); },
              listConstructor = (x) => { return (object)new List<ViewModeOnInstruction>(x); },
              type            = typeof(ViewModeOnInstruction)
            };
            typeTable[686] = new ClassInfo { 
              constructor     = () => { return (object)new ViewModeOffInstruction(); },
              listConstructor = (x) => { return (object)new List<ViewModeOffInstruction>(x); },
              type            = typeof(ViewModeOffInstruction)
            };
            // These entries follow the same pattern as the ones above. A class name or key number
            // typed wrong here would register the wrong Type under a key, and any code resolving
            // that key would then build objects of that wrong class.
            typeTable[687] = new ClassInfo { 
              constructor     = () => { return (object)new CreateCharacterInstruction(); },
              listConstructor = (x) => { return (object)new List<CreateCharacterInstruction>(x); },
              type            = typeof(CreateCharacterInstruction)
            };
            typeTable[688] = new ClassInfo { 
              constructor     = () => { return (object)new SetCharacterMotionInstruction(); },
              listConstructor = (x) => { return (object)new List<SetCharacterMotionInstruction>(x); },
              type            = typeof(SetCharacterMotionInstruction)
            };
            typeTable[689] = new ClassInfo { 
              constructor     = () => { return (object)new DestroyCharacterInstruction(); },
              listConstructor = (x) => { return (object)new List<DestroyCharacterInstruction>(x); },
              type            = typeof(DestroyCharacterInstruction)
            };
            typeTable[690] = new ClassInfo { 
              constructor     = () => { return (object)new FadeOutPennyInstruction(); },
              listConstructor = (x) => { return (object)new List<FadeOutPennyInstruction>(x); },
              type            = typeof(FadeOutPennyInstruction)
            };
            typeTable[691] = new ClassInfo { 
              constructor     = () => { return (object)new FadeOutDestroyInstruction(); },
              listConstructor = (x) => { return (object)new List<FadeOutDestroyInstruction>(x); },
              type            = typeof(FadeOutDestroyInstruction)
            };
            typeTable[692] = new ClassInfo { 
              constructor     = () => { return (object)new FadeInPennyInstruction(); },
              listConstructor = (x) => { return (object)new List<FadeInPennyInstruction>(x); },
              type            = typeof(FadeInPennyInstruction)
            };
            typeTable[693] = new ClassInfo { 
              constructor     = () => { return (object)new FadeInTalkmanInstruction(); },
              listConstructor = (x) => { return (object)new List<FadeInTalkmanInstruction>(x); },
              type            = typeof(FadeInTalkmanInstruction)
            };
            // Each entry pairs a list factory with its element type. The list returned under key
            // 694 holds only ShowCoinEffectInstruction objects or their subclasses, and the same
            // holds for keys 695 and 696 with their own classes.
            typeTable[694] = new ClassInfo { 
              constructor     = () => { return (object)new ShowCoinEffectInstruction(); },
              listConstructor = (x) => { return (object)new List<ShowCoinEffectInstruction>(x); },
              type            = typeof(ShowCoinEffectInstruction)
            };
            typeTable[695] = new ClassInfo { 
              constructor     = () => { return (object)new ShowBattlePointEffectInstruction(); },
              listConstructor = (x) => { return (object)new List<ShowBattlePointEffectInstruction>(x); },
              type            = typeof(ShowBattlePointEffectInstruction)
            };
            typeTable[696] = new ClassInfo { 
              constructor     = () => { return (object)new ShowGoldPointEffectInstruction(); },
              listConstructor = (x) => { return (object)new List<ShowGoldPointEffectInstruction>(x); },
              type            = typeof(ShowGoldPointEffectInstruction)
            };
            typeTable[697] = new ClassInfo { 
              constructor     = () => { return (object)new CheckBuildingInstruction(); },
              listConstructor = (x) => { return (object)new List<CheckBuildingInstruction>(x); },
              type            = typeof(CheckBuildingInstruction)
            };
            typeTable[698] = new ClassInfo { 
              constructor     = () => { return (object)new ConnectNearestRoadInstruction(); },
              listConstructor = (x) => { return (object)new List<ConnectNearestRoadInstruction>(x); },
              type            = typeof(ConnectNearestRoadInstruction)
            };
            // Key 699 is the last one written by this file. No key above it is touched here, so a
            // further registration method following the rule above would start at 700.
            typeTable[699] = new ClassInfo { 
              constructor     = () => { return (object)new InvokeEventPanelInstruction(); },
              listConstructor = (x) => { return (object)new List<InvokeEventPanelInstruction>(x); },
              type            = typeof(InvokeEventPanelInstruction)
            };
        }
    }
}
