/*
 * Posts a crash report as one data string and reads the reply as an UpdateModel. The parameterless
 * constructor leaves data null.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/reports/crash")]
	public class SendCrashReport : Api<UpdateModel>
	{
		[PostParam("data")]
		protected string m_data;

        public SendCrashReport() { }
        public SendCrashReport(string data) {
            this.m_data = data;
        }

		public string data {
			get {
                return this.m_data;
			}
		}
	}
}
