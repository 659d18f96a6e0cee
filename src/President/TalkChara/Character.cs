/*
 * A talk character adds itself to the TalkCharaManager singleton in Awake and removes itself in
 * OnDestroy. SetPosition, SetScale and SetDirection only store values. The manager applies them in
 * LateUpdate unless IsManagedPosition is false. Load instantiates a prefab from Resources under
 * TalkCharacters/. PlayVoice plays a sound effect and blends in a speaking animation when the
 * Animator has a Speak layer. A coroutine then watches that sound and sets Idoling once it stops
 * or nears its end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace President.TalkChara
{
	public class Character : MonoBehaviour
	{
		public Vector2 position { get; private set; }

		public float scale { get; private set; }

		public bool isRight { get; private set; }

		public Animator motionAnimator { get { return m_motionAnimator; } }

		/// <summary>
		/// When false, TalkCharaManager skips this character in LateUpdate, so its transform can be
		/// driven from elsewhere.
		/// </summary>
		bool isManagedPosition = true;

		public bool IsManagedPosition
		{
			get { return isManagedPosition; }
			set { isManagedPosition = value; }
		}

		[SerializeField]
		Animator m_motionAnimator;

		[SerializeField]
		Transform m_directionTransform;

		[SerializeField]
		Vector3 m_angleOnLeft;

		[SerializeField]
		Vector3 m_angleOnRight;

		// Voice

		SEHandle m_voice;

		void Awake()
		{
			SingletonBehaviour<TalkCharaManager>.Instance.Add(this);
			// Starts at unit scale because the manager copies scale into localScale for managed
			// characters.
			scale = 1.0f;
		}

		public void SetScale(float scale)
		{
			this.scale = scale;
		}

		public void SetPosition(Vector2 pos)
		{
			this.position = pos;
		}

		public void SetDirection(bool isRight)
		{
			this.isRight = isRight;
		}

		public void ApplyDirection()
		{
			if (isRight)
			{
				m_directionTransform.transform.localRotation = Quaternion.Euler(m_angleOnRight);
			}
			else
			{
				m_directionTransform.transform.localRotation = Quaternion.Euler(m_angleOnLeft);
			}
		}

		void OnDestroy()
		{
			SingletonBehaviour<TalkCharaManager>.Instance.Remove(this);
		}

		public static Character Load(string name)
		{
			Character prefab = Resources.Load("TalkCharacters/" + name, typeof(Character)) as Character;
			// Returns null when no Character prefab exists at that Resources path, instead of
			// instantiating anything.
			if (prefab == null) { return null; }
			Character character = Instantiate(prefab) as Character;

			return character;
		}

		public int? GetAnimationLayerIndex(string name)
		{
			Character character = this;
			// Builds a map of every layer name to its index, then looks the name up; returns null
			// when the Animator has no layer of that name.
			var dict = new Dictionary<string, int>();
			for (int i = 0; i < character.motionAnimator.layerCount; i++)
			{
				dict.Add(character.motionAnimator.GetLayerName(i), i);
			}
			if (dict.ContainsKey(name))
			{
				return dict[name];
			}
			return null;
		}

		public void PlayVoice(string key)
		{
			int? index = GetAnimationLayerIndex("Speak");
			if (index.HasValue)
			{
				motionAnimator.SetLayerWeight(index.Value, 0.8f);
				// Random.Range with int bounds excludes the upper bound, so this picks EX_Speak001
				// or EX_Speak002.
				motionAnimator.CrossFade("EX_Speak00" + Random.Range(1, 3).ToString(), 0.2f);
			}
			// The voice plays whether or not a Speak layer was found; the handle is kept in
			// m_voice while the coroutine runs.
			m_voice = new SEHandle(Singleton<SoundManager>.Instance.PlaySE(key, 0.6f, 0.0f, false));
			StartCoroutine(SetEndSpeak(m_voice));
		}

		IEnumerator SetEndSpeak(SEHandle seHandle)
		{
			while (seHandle != null)
			{
				var seObj = Singleton<SoundManager>.Instance.GetPlayingSE((int)seHandle);
				if (seObj == null || seObj.Object == null) break;

				var playTimeRate = seObj.GetPlayTimeRate();
				// Stops polling once the play-time rate exceeds 0.9, or earlier if the handle no
				// longer resolves to a playing object.
				if (playTimeRate > 0.9f) break;

				yield return null;
			}
			// Clears m_voice and returns the character to idle whichever way the loop ended.
			m_voice = null;
			motionAnimator.SetBool("Idoling", true);
		}
	}
}
