/*
 * Floats away the balloon objects found as children named balloon_0 to balloon_5. A release
 * detaches one from its parent and gives it a random drift; Update then moves it each frame and
 * destroys it 15 seconds later. Release frees the first still-connected balloon and ReleaseAll
 * frees every one. OnDestroy destroys any that remain, including released ones that no longer sit
 * under this object.
 */
using UnityEngine;
using System;

public class VisitorBalloon : MonoBehaviour
{
	public class Balloon
	{
		public GameObject obj;
		public float timeFromReleased = 0;
		public Vector3 pos;
		public Vector3 dir;
		public bool connected = true;
	}

	private const float LIFE_TIME = 15.0f;
	public const int BALLOON_NUM = 6;
	private Balloon[] balloons = new Balloon[BALLOON_NUM];
	static readonly float SPEED = 6.0f;

	public void ReleaseAll()
	{
		foreach (var balloon in balloons)
		{
			Release(balloon);
		}
	}

	public void Release()
	{
		foreach (var balloon in balloons)
		{
			if (Release(balloon))
			{
				break;
			}
		}
	}

	private bool Release(Balloon balloon)
	{
		if (balloon != null && balloon.connected)
		{
			balloon.connected = false;
			balloon.pos = balloon.obj.transform.position;
			balloon.obj.transform.parent = null;
			// Direction x falls in -2..2 and y in 2..3. Multiplied by SPEED 6, that is up to 12
			// units per second sideways and 12 to 18 upward.
			balloon.dir = new Vector3(UnityEngine.Random.Range(-2.0f, 2.0f), UnityEngine.Random.Range(2.0f, 3.0f), 0);
			return true;
		}
		return false;
	}

	void Awake()
	{
		string fmt = "balloon_{0}";
		for (int i = 0; i < BALLOON_NUM; ++i)
		{
			Transform tr = transform.FindChild(String.Format(fmt, i));
			// Absent children leave a null slot, which every loop skips.
			if (tr == null) continue;
			balloons[i] = new Balloon();
			balloons[i].obj = tr.gameObject;
		}
	}

	void Update()
	{
		foreach (var balloon in balloons)
		{
			if (balloon == null || balloon.obj == null) continue;
			if (balloon.connected) continue;

			float delta = Time.deltaTime * SPEED;
			balloon.pos += balloon.dir * delta;

			var tr = balloon.obj.transform;
			tr.position = balloon.pos;
			// Eases the rotation toward upright by a small frame-scaled fraction each frame.
			tr.rotation = Quaternion.Slerp(tr.rotation, Quaternion.identity, 0.35f * Time.deltaTime);

			balloon.timeFromReleased += Time.deltaTime;
			if (LIFE_TIME < balloon.timeFromReleased)
			{
				Destroy(balloon.obj);
				balloon.obj = null;
			}
		}
	}

	void OnDestroy()
	{
		for (int i = 0; i < BALLOON_NUM; ++i)
		{
			if (balloons[i] != null && balloons[i].obj != null)
			{
				Destroy(balloons[i].obj);
				balloons[i].obj = null;
			}
		}
	}
}
