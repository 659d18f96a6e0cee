/*
 * Posts one comment string. The response type is the nested Response class, which declares no
 * fields.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/users/set-comment")]
	public class SetComment : Api<SetComment.Response>
	{
        [PostParam("comment")] protected string m_comment;

        public SetComment(string comment) {
            this.m_comment = comment;
        }

		public class Response
		{
            public Response() { }
		}
    }
}
