/*
 * Star that first bounces under simple gravity for a random time. It then moves into the goal's UI
 * space at the same screen spot and flies along curves to GoalTransform, shrinking and spinning.
 * On arrival it punches the goal's scale, fades out and is destroyed. __bounce selects the phase,
 * and __bounceTime times both phases in turn.
 */
using UnityEngine;

public class ExpStar : MonoBehaviour
{
	//**********************************************************
	//public
	//**********************************************************
	public float Elastic  = 0.5f;		//弾性
	public float Gravity  = -9.8f;		//重力(m/s)
	public float InitDirRange = 20.0f;	//初速の方向用のレンジ
	public float InitVelocity = 30.0f;	//初速

	public float BounceTimeMin = 0.1f;	//跳ねる時間の最小値
	public float BounceTimeMax = 0.5f;	//跳ねる時間の最大値
	
	public Vector3 GoalOffset  = Vector3.zero;
	public float GoalScaleUpValue = 0.5f;
	public float GoalScaleUpTime  = 0.3f;

	//**********************************************************
	//hide
	//**********************************************************
	public Vector3 Velocity;			//速度
	public float GroundY;				//跳ね返る高さ
	public AnimationCurve MoveCurve;	//移動カーブ
	public AnimationCurve SpeedCurve;	//速度カーブ
	public Transform GoalTransform;

	//**********************************************************
	//private
	//*********************************************************
	private Vector3 FirstPos;			//スタート位置
	private Vector3 GoalPos;			//ゴール

	//**********************************************************
	public bool __bounce = true;			//跳ねるフラグ
	public float __bounceTime;				//跳ね時間
	public float __bounceTimeLimit = 0.5f;	//跳ねる時間

	//**********************************************************
	//method
	//**********************************************************
	void Start()
	{
		FirstPos = transform.localPosition;
		// Launch speed points straight up, then is rotated about z by a random angle within
		// ±InitDirRange degrees, e.g. 30 units tilted up to 20 degrees either side.
		Velocity = Vector3.up * InitVelocity;
		Velocity = Quaternion.Euler(0.0f, 0.0f, UnityEngine.Random.Range(-InitDirRange, InitDirRange)) * Velocity;
		// The bounce phase lasts a random number of seconds between BounceTimeMin and
		// BounceTimeMax.
		__bounceTimeLimit = UnityEngine.Random.Range(BounceTimeMin, BounceTimeMax);
	}

	//更新
	void Update()
	{
		//**********************************************************
		//跳ねる
		if (__bounce)
		{
			if (__bounceTime < __bounceTimeLimit)
			{
				__bounceTime += Time.deltaTime;
				{
					var pos = transform.localPosition;
					if(pos.y > GroundY)
					{
						// Each frame uses a fixed factor of 0.2 rather than deltaTime, e.g. -9.8 *
						// 0.2 = -1.96 is added to y while the star is above GroundY.
						Velocity.y += (Gravity * 0.2f);
					}
					transform.position += Velocity * 0.2f;
				}
				{
					var rot = transform.localEulerAngles;
					// Spins against horizontal travel, so a positive x velocity turns the star
					// clockwise.
					rot.z -= Velocity.x;
					transform.localEulerAngles = rot;
				}

				// On reaching the ground the star is clamped to GroundY, its whole velocity is
				// scaled by Elastic, and y is flipped: (2,-10,0) with 0.5 becomes (1,5,0).
				if (transform.localPosition.y <= GroundY)
				{
					{
						var pos = transform.localPosition;
						pos.y = GroundY;
						transform.localPosition = pos;
					}

					Velocity *= Elastic;
					Velocity.y *= -1.0f;
				}
			}
			else
			{
				__bounce = false;
				// The timer is reset so it now measures the one-second flight phase.
				__bounceTime = 0;

				// The point is projected through the grid camera and back through the GUI camera,
				// so the star keeps its screen spot after taking the goal's parent and layer.
				Vector3 ScreenPoint = President.SingletonBehaviour<President.Grid.GridCamera>.Instance.WorldToScreen(transform.position);
				Vector3 worldPoint = GameUI.Instance.GUICamera.ScreenToWorldPoint(ScreenPoint);
				
				worldPoint.z = -100f;
				
				transform.parent = GoalTransform.transform.parent;
				transform.position = worldPoint;
				gameObject.layer = GoalTransform.gameObject.layer;

				// Both endpoints are taken in the goal parent's local space, so the Lerp below
				// works in one space.
				FirstPos = transform.localPosition;
			  
				GoalPos = GoalTransform.transform.localPosition + GoalOffset;
			}
		}
		if (!__bounce)
		{
			if (__bounceTime < 1.0f)
			{
				__bounceTime += Time.deltaTime;

				var speedVal = SpeedCurve.Evaluate(__bounceTime);

				// The MoveCurve value times the screen height is subtracted vertically to bend the
				// path. Scale falls to half as speedVal reaches 1.
				transform.localPosition = Vector3.Lerp(FirstPos, GoalPos, speedVal) + (Vector3.down * (MoveCurve.Evaluate(speedVal) * Screen.height));
				transform.localScale = Vector3.one * (1.0f - speedVal * 0.5f);

				var rot = transform.localEulerAngles;
				rot.z -= 5.0f;
				transform.localEulerAngles = rot;

			}
			else // 完了
			{
				// The punch is skipped while the goal already carries an iTween, so stars arriving
				// together do not stack punches.
				if (GoalTransform.gameObject.GetComponent<iTween>() == null)
				{
					iTween.PunchScale(GoalTransform.gameObject,
						iTween.Hash(
							"x", GoalScaleUpValue,
							"y", GoalScaleUpValue,
							"time", GoalScaleUpTime	));
				}

				iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1.0f, "onupdate", "UpdateColor"));
				Destroy(gameObject, 1.0f);
				// Disabling stops Update, so this finishing branch runs only once while the fade
				// and delayed destroy play out.
				enabled = false;
			}
		}
	}

	//アニメーションの更新
	void UpdateColor(float value)
	{
		var sprite = this.GetComponent<tk2dSprite>();
		// Alpha follows the tween value from 1 down to 0.
		sprite.color = new Color(255,255,255,value);
	}
}
