/*
 * Runs a tutorial scene's instructions and returns to InGameState. Enter is called right after
 * ExecuteTutorial returns, not from its callbacks. When the tutorial ends, the scene is cleared
 * from the controller and from the executing set. Only when the tutorial was not suspended is the
 * scene also marked finished and announced.
 */
using President.Models;
using President.Models.Defs;
using President.Tutorial;

namespace President.App.MainStates
{
	public class StartTutorialState : PlayingState
	{
		private SceneDef scene
		{
			// Resolves the stored reference on every access.
			get { return m_scene.Value; }
		}

		public override bool isReadyForNotify
		{
			get { return false; }
		}

		public StartTutorialState()
		{
		}

		public void Setup(SceneDef scene)
		{
			m_scene = scene.Reference;
		}

		protected override void EnterImpl()
		{
			TutorialController.Instance.ExecuteTutorial(scene.instructions,
				() => {
					TutorialController.Instance.ActionSenderLocker(true);
					TutorialController.Instance.currentScene = scene;
				},
				suspended => {
					if(suspended)
					{
						ActionSender.Instance.LockForComplete(scene);

						TutorialController.Instance.currentScene = null;
						loginUser.executingScenes.RemoveWhere(x => x == scene.id);
					}
					else
					{
						ActionSender.Instance.LockForComplete(scene);

						TutorialController.Instance.currentScene = null;
						loginUser.executingScenes.RemoveWhere(x => x == scene.id);

						loginUser.SceneFinish(scene);

						// In friend view, the finish event goes straight to CheckScene instead of
						// being emitted.
						if(Session.current.isFriendView)
						{
							loginUser.CheckScene(new UserModel.Event(UserModel.EventType.FINISH_SCENE, scene));
						} 
						else 
						{
							loginUser.Emit(UserModel.EventType.FINISH_SCENE, scene);
						}
					}
				});
			Enter<InGameState>();
		}

		private Def<SceneDef>.Ref m_scene;
	}
}
