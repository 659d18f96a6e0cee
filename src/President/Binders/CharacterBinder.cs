/*
 * Rebuilds the displayed character on each refresh. The old instance is destroyed, a new one is
 * loaded from the path value, and the new one is positioned, turned to face a direction, parented
 * under this object and started on a base motion. The motion path value replaces the stored motion
 * name only when it is non-null, so the last one set carries over to later refreshes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace President.Binders
{	
	/// <summary>
	/// キャラクターを表示するバインダです。
	/// </summary>
	public class CharacterBinder : Binder
	{
		[SerializeField]
        protected string m_targetPath;
		[SerializeField]
		protected string m_positionPath;
		[SerializeField]
        protected string m_scalePath;
        [SerializeField]
        protected string m_motionPath;
        [SerializeField]
        protected string m_motion = "Default";
        /// <summary>
        /// This holds a path, not a flag; Refresh reads the bool at that path to choose which way
        /// the character faces.
        /// </summary>
        [SerializeField]
        protected string m_isRight;
		public TalkChara.Character m_character;

		override public IEnumerable<string> GetTargets()
		{
            yield return m_targetPath;
			yield return m_positionPath;
			yield return m_scalePath;
			yield return m_motionPath;
		}

		//更新があれば反映する
		override public void Refresh()
		{
			// The earlier character is destroyed first, so repeated refreshes do not pile up
			// characters under this object.
			if(m_character) Destroy(m_character.gameObject);//とりあえずいったん削除

			var path = this.GetValue<string>(m_targetPath);

			m_character = TalkChara.Character.Load(path);
			
			var isRight = this.GetValue<bool>(m_isRight);
			
			// A null motion value keeps the previous or default motion name.
			var motion = this.GetValue<string>(m_motionPath);

			if(motion != null)
			{
				m_motion = motion;
			}

			//ロード完了から始める
			if(m_character)
			{
				m_character.SetPosition(this.GetValue<Vector2>(m_positionPath));
                m_character.SetDirection(isRight);

                //親子関係を構築
                m_character.transform.parent = base.transform;
                m_character.transform.localPosition = Vector3.zero;
                m_character.transform.localScale = Vector3.one;
                //基礎モーションを設定
                m_character.motionAnimator.Play(m_motion);
			}
		}
		
		/// <summary>
		/// Needs a character already loaded by a previous Refresh.
		/// </summary>
		public void Say(string key)
		{
			m_character.PlayVoice(key);
		}
	}
}
