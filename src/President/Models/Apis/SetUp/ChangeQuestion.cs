/*
 * Posts a secret question type number and its answer to the change-question path, with no response
 * data.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.SetUp
{
    [EntryPoint("/registers/change-question")]
    public class ChangeQuestion : Api<None>
    {
        [PostParam("secretQuestionType")]
        protected int m_questionType;

        [PostParam("secretQuestionAnswer")]
        protected string m_questionAnswer;

        /// <summary>
        /// The type is sent as a plain int; this class does not define what each number selects.
        /// </summary>
        public ChangeQuestion(int questionType, string questionAnwser) {
            this.m_questionType = questionType;
            this.m_questionAnswer = questionAnwser;
        }
    }
}
