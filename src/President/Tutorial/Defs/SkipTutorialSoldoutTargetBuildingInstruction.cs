/*
 * Ends the tutorial if the user cannot buy the building with the serialized id. It looks up the
 * definition and asks the user how many can be bought in the current session. At zero or below it
 * clears the tutorial and finishes each executing scene: the id is removed, SceneFinish is called
 * and FINISH_SCENE is emitted. The scene list is copied first, so the removals are safe. Wait
 * yields once.
 */
using UnityEngine;
using System.Linq;
using System.Collections;

using President.Models;
using President.Models.Defs;

namespace President.Tutorial.Defs
{
	/**
	 * チュートリアル終了条件： 特定の建物が購入できなかったらチュートリアルを終了させる
	 */
	[Describe("システム/特定の建物が購入できなかったらチュートリアルを終了させる")]
	[SubClass(TutorialInstructionType.SKIP_TUTORIAL_SOLDOUT_TARGET_BUILDING)]
	public class SkipTutorialSoldoutTargetBuildingInstruction: TutorialInstruction
	{
		[SerializableField("buildingId")]
		int m_id = 0;
		
		public SkipTutorialSoldoutTargetBuildingInstruction() {}
		
		public override void Execute(TutorialController controller)
		{
			var def = Def<BuildingDef>.Get(m_id);
			var user = Session.current.user;

			//購入できるか
			var buyableNum = user.GetBuyableNum (def, Session.current);

			if(buyableNum <= 0) 
			{
				//チュートリアルが実行中なのでここで終了させる
				TutorialController.Instance.ClearTutorial();
				foreach (var scene in user.executingScenes.Select(x => Def<SceneDef>.Get(x)).ToList())
				{

					user.executingScenes.Remove(scene.id);
					CompleteSceneActionExtensions.SceneFinish(user, scene);
					user.Emit(UserModel.EventType.FINISH_SCENE, scene);
				}
			}
		}

		public override IEnumerator Wait()
		{
			yield return 0;
		}
	}
}
