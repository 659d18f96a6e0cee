/*
 * Request to the confirm-message path that posts no fields and reads a BirthModel.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
    [EntryPoint("/users/confirm-message")]
    public class SetChatConfirmMessage : Api<BirthModel>
    {
        public SetChatConfirmMessage()
        {
        }
    }
}
