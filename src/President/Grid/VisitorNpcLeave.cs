/*
 * Departure for NPC visitors. With movement blocked and search playing, it waits 0.5 to 1.5 s and
 * shows the visitor's third message if there is one. It then waits another 1.5 to 2.5 s and
 * destroys the visitor.
 */
using UnityEngine;
using System.Collections;
using President.Networking;

namespace President.Grid
{
    public class VisitorNpcLeave : VisitorState
    {
        protected override void EnterImpl()
        {
            manager.isMovable = false;
            manager.animator.Play("search");

            base.EnterImpl();

            StartCoroutine(LeavUserTown());
        }

        private IEnumerator LeavUserTown()
        {
            float sateliteWait = Random.Range(0.5f, 1.5f);
            yield return new WaitForSeconds(sateliteWait);

            var friendManager = SingletonBehaviour<FriendSocialManager>.Instance;
            int messageIndex = 2;
            // With two or fewer messages the update is skipped and only the delays remain.
            if (messageIndex < manager.model.messages.Count)
            {
                friendManager.UpdateMessage(manager.model.id, manager.model.messages[messageIndex], false);
            }

            float disappearDelay = Random.Range(1.5f, 2.5f);
            yield return new WaitForSeconds(disappearDelay);

            friendManager.DestroyVisitor(manager.model);
        }
    }
}
