/*
 * Ends the tutorial if any grid building matches the matcher. It clears the tutorial and then
 * finishes every scene the user is executing. Wait yields a single frame.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using President.Models;
using President.Models.Defs;
using President.Models.Apis;

namespace President.Tutorial.Defs
{
	/**
	 * チュートリアル終了条件： 特定の建物が建っていたらチュートリアルを終了させる
	 */
	[Describe("システム/特定の建物が建っていたらチュートリアルを終了させる")]
	[SubClass(TutorialInstructionType.SKIP_TUTORIAL_COMPLETED_TARGET_BUILDING)]
	public class SkipTutorialCompletedTargetBuildingInstruction: TutorialInstruction
	{
		[SerializableField("matcher")]
		BuildingMatcher m_matcher = null;
		
		public SkipTutorialCompletedTargetBuildingInstruction() {}
		
		public override void Execute(TutorialController controller)
		{
			var user = Session.current.user;

			//建っているかチェック
			var building = facade.buildings.FirstOrDefault(x => m_matcher.Match(x.buildingModel));

			if(building != null) 
			{
				//チュートリアルが実行中なのでここで終了させる
				TutorialController.Instance.ClearTutorial();
				// The scene ids are mapped to definitions and copied with ToList first, so
				// removing ids from executingScenes inside the loop does not disturb the
				// enumeration. For each scene the id is removed, SceneFinish is called and
				// FINISH_SCENE is emitted, in that order.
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
