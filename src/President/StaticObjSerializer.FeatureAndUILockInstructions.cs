/*
 * Fills forty consecutive keys, 700 through 739, of the shared static typeTable with one ClassInfo
 * per tutorial definition type. Each ClassInfo holds a parameterless factory, a factory for a List
 * of that exact element type built from a single argument, and the Type itself.
 * RegisterTypeTable35 covers 700 to 719 and RegisterTypeTable36 covers 720 to 739, twenty entries
 * each. Neither method reads typeTable, so the order they run in does not matter, but typeTable
 * must already exist and accept these keys first. Once both have run, a number in this range is
 * enough to get a fresh instance, a typed list or the Type.
 */
using System.Collections.Generic;


namespace President
{
    public partial class StaticObjSerializer
    {
        #region RegisterTypeTable

        /// <summary>
        /// Registers keys 700 to 719 by assigning through the indexer. Calling it again replaces
        /// each entry with a new ClassInfo rather than adding a second one. The run of keys
        /// continues without a gap into RegisterTypeTable36 at 720.
        /// </summary>
        static void RegisterTypeTable35()
        {
			// Each constructor lambda calls new on every invocation, so each call returns a
			// distinct object. Each listConstructor passes x straight to the List constructor, so
			// the list's element type is the concrete class, here FadeInInstruction, rather than a
			// base type or object.
			typeTable[700] = new ClassInfo { constructor = () => { return new Tutorial.Defs.FadeInInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.FadeInInstruction>(x); }, type = typeof(Tutorial.Defs.FadeInInstruction) };
			typeTable[701] = new ClassInfo { constructor = () => { return new Tutorial.Defs.FadeOutInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.FadeOutInstruction>(x); }, type = typeof(Tutorial.Defs.FadeOutInstruction) };
			// Key 702 is the only entry in this file whose constructor returns null instead of an
			// instance, so asking it for an object yields null. Its listConstructor and type still
			// produce a List of FeatureInstruction and its Type as for every other key.
			typeTable[702] = new ClassInfo { constructor = () => { return null;  }, listConstructor = x => { return new List<Tutorial.Defs.FeatureInstruction>(x); }, type = typeof(Tutorial.Defs.FeatureInstruction) };
			typeTable[703] = new ClassInfo { constructor = () => { return new Tutorial.Defs.LockFeatureInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.LockFeatureInstruction>(x); }, type = typeof(Tutorial.Defs.LockFeatureInstruction) };
			typeTable[704] = new ClassInfo { constructor = () => { return new Tutorial.Defs.UnlockFeatureInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.UnlockFeatureInstruction>(x); }, type = typeof(Tutorial.Defs.UnlockFeatureInstruction) };
			typeTable[705] = new ClassInfo { constructor = () => { return new Tutorial.Defs.LockAllFeatureInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.LockAllFeatureInstruction>(x); }, type = typeof(Tutorial.Defs.LockAllFeatureInstruction) };
			typeTable[706] = new ClassInfo { constructor = () => { return new Tutorial.Defs.UnlockAllFeatureInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.UnlockAllFeatureInstruction>(x); }, type = typeof(Tutorial.Defs.UnlockAllFeatureInstruction) };
			// As in every entry here, constructor, listConstructor and type are stored together,
			// so the two lambdas and the typeof must all name the same class. If they did not, a
			// lookup by 707 would build one type while reporting another.
			typeTable[707] = new ClassInfo { constructor = () => { return new Tutorial.Defs.SkipTutorialCompletedTargetBuildingInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.SkipTutorialCompletedTargetBuildingInstruction>(x); }, type = typeof(Tutorial.Defs.SkipTutorialCompletedTargetBuildingInstruction) };
			typeTable[708] = new ClassInfo { constructor = () => { return new Tutorial.Defs.SkipTutorialSoldoutTargetBuildingInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.SkipTutorialSoldoutTargetBuildingInstruction>(x); }, type = typeof(Tutorial.Defs.SkipTutorialSoldoutTargetBuildingInstruction) };
			typeTable[709] = new ClassInfo { constructor = () => { return new Tutorial.Defs.LimitPlotCustomInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.LimitPlotCustomInstruction>(x); }, type = typeof(Tutorial.Defs.LimitPlotCustomInstruction) };
			typeTable[710] = new ClassInfo { constructor = () => { return new Tutorial.Defs.FinishSessionInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.FinishSessionInstruction>(x); }, type = typeof(Tutorial.Defs.FinishSessionInstruction) };
			// Keys 711 through 714 register types without the Instruction suffix their neighbours
			// carry. The table treats them exactly like the rest, keyed only by number and Type.
			typeTable[711] = new ClassInfo { constructor = () => { return new Tutorial.Defs.FocusOnFingerPoint();  }, listConstructor = x => { return new List<Tutorial.Defs.FocusOnFingerPoint>(x); }, type = typeof(Tutorial.Defs.FocusOnFingerPoint) };
			typeTable[712] = new ClassInfo { constructor = () => { return new Tutorial.Defs.HideFingerPoint();  }, listConstructor = x => { return new List<Tutorial.Defs.HideFingerPoint>(x); }, type = typeof(Tutorial.Defs.HideFingerPoint) };
			typeTable[713] = new ClassInfo { constructor = () => { return new Tutorial.Defs.FocusEffectBuilding();  }, listConstructor = x => { return new List<Tutorial.Defs.FocusEffectBuilding>(x); }, type = typeof(Tutorial.Defs.FocusEffectBuilding) };
			typeTable[714] = new ClassInfo { constructor = () => { return new Tutorial.Defs.EndFocusEffect();  }, listConstructor = x => { return new List<Tutorial.Defs.EndFocusEffect>(x); }, type = typeof(Tutorial.Defs.EndFocusEffect) };
			typeTable[715] = new ClassInfo { constructor = () => { return new Tutorial.Defs.ForceCompletableInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.ForceCompletableInstruction>(x); }, type = typeof(Tutorial.Defs.ForceCompletableInstruction) };
			typeTable[716] = new ClassInfo { constructor = () => { return new Tutorial.Defs.ForceCollectableInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.ForceCollectableInstruction>(x); }, type = typeof(Tutorial.Defs.ForceCollectableInstruction) };
			typeTable[717] = new ClassInfo { constructor = () => { return new Tutorial.Defs.ForceBuyoutCompletableInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.ForceBuyoutCompletableInstruction>(x); }, type = typeof(Tutorial.Defs.ForceBuyoutCompletableInstruction) };
			typeTable[718] = new ClassInfo { constructor = () => { return new Tutorial.Defs.LockGameUIInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.LockGameUIInstruction>(x); }, type = typeof(Tutorial.Defs.LockGameUIInstruction) };
			// 719 is the last key set by this method, and the next number, 720, is assigned in
			// RegisterTypeTable36. Any key moved or added near this boundary must stay unique
			// across both methods, because with a repeated key the later assignment silently wins.
			typeTable[719] = new ClassInfo { constructor = () => { return new Tutorial.Defs.UnlockGameUIInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.UnlockGameUIInstruction>(x); }, type = typeof(Tutorial.Defs.UnlockGameUIInstruction) };
         }

        /// <summary>
        /// Registers keys 720 to 739 in the same form as RegisterTypeTable35, again overwriting
        /// whatever an earlier call left at those keys. Together the two methods leave no gap
        /// anywhere in 700 to 739.
        /// </summary>
        static void RegisterTypeTable36()
        {
			// Keys 718 to 723 pair each Lock type with its matching Unlock type on adjacent even
			// and odd numbers. For example, 722 holds LockGameUIElementInstruction and 723 holds
			// UnlockGameUIElementInstruction.
			typeTable[720] = new ClassInfo { constructor = () => { return new Tutorial.Defs.LockGameUIInputInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.LockGameUIInputInstruction>(x); }, type = typeof(Tutorial.Defs.LockGameUIInputInstruction) };
			typeTable[721] = new ClassInfo { constructor = () => { return new Tutorial.Defs.UnlockGameUIInputInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.UnlockGameUIInputInstruction>(x); }, type = typeof(Tutorial.Defs.UnlockGameUIInputInstruction) };
			typeTable[722] = new ClassInfo { constructor = () => { return new Tutorial.Defs.LockGameUIElementInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.LockGameUIElementInstruction>(x); }, type = typeof(Tutorial.Defs.LockGameUIElementInstruction) };
			typeTable[723] = new ClassInfo { constructor = () => { return new Tutorial.Defs.UnlockGameUIElementInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.UnlockGameUIElementInstruction>(x); }, type = typeof(Tutorial.Defs.UnlockGameUIElementInstruction) };
			typeTable[724] = new ClassInfo { constructor = () => { return new Tutorial.Defs.SetPlotGameUIInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.SetPlotGameUIInstruction>(x); }, type = typeof(Tutorial.Defs.SetPlotGameUIInstruction) };
			typeTable[725] = new ClassInfo { constructor = () => { return new Tutorial.Defs.UnsetPlotGameUIInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.UnsetPlotGameUIInstruction>(x); }, type = typeof(Tutorial.Defs.UnsetPlotGameUIInstruction) };
			typeTable[726] = new ClassInfo { constructor = () => { return new Tutorial.Defs.ChangeUserName();  }, listConstructor = x => { return new List<Tutorial.Defs.ChangeUserName>(x); }, type = typeof(Tutorial.Defs.ChangeUserName) };
			typeTable[727] = new ClassInfo { constructor = () => { return new Tutorial.Defs.ResetUserName();  }, listConstructor = x => { return new List<Tutorial.Defs.ResetUserName>(x); }, type = typeof(Tutorial.Defs.ResetUserName) };
			// Keys 728 to 730 are taken by LockPanelUISingle, LockPanelUI and UnLockPanelUI. Each
			// typeof has to name the declared class exactly, including its capitalisation, for the
			// entry to compile.
			typeTable[728] = new ClassInfo { constructor = () => { return new Tutorial.Defs.LockPanelUISingle();  }, listConstructor = x => { return new List<Tutorial.Defs.LockPanelUISingle>(x); }, type = typeof(Tutorial.Defs.LockPanelUISingle) };
			typeTable[729] = new ClassInfo { constructor = () => { return new Tutorial.Defs.LockPanelUI();  }, listConstructor = x => { return new List<Tutorial.Defs.LockPanelUI>(x); }, type = typeof(Tutorial.Defs.LockPanelUI) };
			typeTable[730] = new ClassInfo { constructor = () => { return new Tutorial.Defs.UnLockPanelUI();  }, listConstructor = x => { return new List<Tutorial.Defs.UnLockPanelUI>(x); }, type = typeof(Tutorial.Defs.UnLockPanelUI) };
			typeTable[731] = new ClassInfo { constructor = () => { return new Tutorial.Defs.ShowLevelUpPanel();  }, listConstructor = x => { return new List<Tutorial.Defs.ShowLevelUpPanel>(x); }, type = typeof(Tutorial.Defs.ShowLevelUpPanel) };
			typeTable[732] = new ClassInfo { constructor = () => { return new Tutorial.Defs.GoNextInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.GoNextInstruction>(x); }, type = typeof(Tutorial.Defs.GoNextInstruction) };
			typeTable[733] = new ClassInfo { constructor = () => { return new Tutorial.Defs.GridFacadeNormalInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.GridFacadeNormalInstruction>(x); }, type = typeof(Tutorial.Defs.GridFacadeNormalInstruction) };
			typeTable[734] = new ClassInfo { constructor = () => { return new Tutorial.Defs.WaitForGridFacadeNormalInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.WaitForGridFacadeNormalInstruction>(x); }, type = typeof(Tutorial.Defs.WaitForGridFacadeNormalInstruction) };
			typeTable[735] = new ClassInfo { constructor = () => { return new Tutorial.Defs.WaitForGridFacadePlotInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.WaitForGridFacadePlotInstruction>(x); }, type = typeof(Tutorial.Defs.WaitForGridFacadePlotInstruction) };
			typeTable[736] = new ClassInfo { constructor = () => { return new Tutorial.Defs.CreateHuntCatInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.CreateHuntCatInstruction>(x); }, type = typeof(Tutorial.Defs.CreateHuntCatInstruction) };
			typeTable[737] = new ClassInfo { constructor = () => { return new Tutorial.Defs.InputNameInstruction();  }, listConstructor = x => { return new List<Tutorial.Defs.InputNameInstruction>(x); }, type = typeof(Tutorial.Defs.InputNameInstruction) };
			typeTable[738] = new ClassInfo { constructor = () => { return new Tutorial.Defs.StopLevelUpInstructions();  }, listConstructor = x => { return new List<Tutorial.Defs.StopLevelUpInstructions>(x); }, type = typeof(Tutorial.Defs.StopLevelUpInstructions) };
			// 739 is the highest key either method assigns. If typeTable is an array, it needs a
			// length of at least 740, or this assignment throws IndexOutOfRangeException.
			typeTable[739] = new ClassInfo { constructor = () => { return new Tutorial.Defs.OpenLevelUpInstructions();  }, listConstructor = x => { return new List<Tutorial.Defs.OpenLevelUpInstructions>(x); }, type = typeof(Tutorial.Defs.OpenLevelUpInstructions) };
        } 
        #endregion

    }
}
