/*
 * Animates a floating signed number on a tk2d text mesh and destroys its GameObject when done.
 * Setup picks one of two motions. In Jump, Update moves the text under simulated gravity and
 * starts an iTween tween once the text falls back to its start height. In MeltFall, an iTween
 * tween drives the whole motion. iTween calls the update and completion methods by their string
 * names, and OnComplete ends both paths.
 */
using UnityEngine;

public class UI_NumberEffect : MonoBehaviour
{
    public enum MoveType
    {
        Jump,
        MeltFall
    }

    private MoveType moveType;

    private Vector3 basePosition = Vector3.zero;
    private Vector3 velocity = Vector3.zero;

    private Color baseColor = Color.white;

    private tk2dTextMesh text;

    private enum JumpState
    {
        Jump,
        Erase
    }

    private JumpState jumpStep;

    private void Awake()
    {
        text = base.GetComponent<tk2dTextMesh>();
    }

    /// <summary>
    /// Uses the text mesh fetched in Awake, and records the current local position as the base, so
    /// position the object before calling this. The format "+0;-0" shows 5 as "+5", -3 as "-3" and
    /// 0 as "+0".
    /// </summary>
    public void Setup(int value, MoveType moveType, Color color)
    {
        this.moveType = moveType;
        this.text.text = value.ToString("+0;-0");
        this.baseColor = color;
        this.text.color = color;
        switch (moveType)
        {
            case MoveType.Jump:
                this.text.anchor = TextAnchor.MiddleCenter;
                this.velocity = new Vector3(200f, 400f, 0f);
                this.basePosition = base.transform.localPosition;
                this.jumpStep = JumpState.Jump;
                break;
            case MoveType.MeltFall:
                iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
                {
                    "from",
                    0f,
                    "to",
                    1f,
                    "time",
                    1f,
                    "easetype",
                    iTween.EaseType.easeInQuad,
                    "onupdate",
                    "OnUpdateMeltFall",
                    "oncomplete",
                    "OnComplete"
                }));
                this.text.anchor = TextAnchor.UpperRight;
                this.basePosition = base.transform.localPosition;
                this.velocity = Vector3.zero;
                break;
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
        switch (this.moveType)
        {
            case MoveType.Jump:
                {
                    if (this.jumpStep == JumpState.Jump)
                    {
                        // Gravity adds -1470 units/s per second to the vertical velocity. Starting
                        // at 400 upward, the text peaks after about 0.27 s and comes back down
                        // after about 0.54 s, having drifted about 110 units right.
                        this.velocity += new Vector3(0f, -9.8f, 0f) * 150f * Time.deltaTime;
                        // The check uses the position reached in the previous frame, so the text
                        // may show for one frame below its base before it is snapped back.
                        // Switching to Erase keeps this branch from starting a second tween.
                        if (base.transform.localPosition.y < this.basePosition.y)
                        {
                            this.velocity = Vector3.zero;
                            base.transform.localPosition = new Vector3(base.transform.localPosition.x, this.basePosition.y, base.transform.localPosition.z);
                            base.transform.localRotation = Quaternion.identity;
                            this.jumpStep = JumpState.Erase;
                            iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
                            {
                                    "from",
                                    0f,
                                    "to",
                                    1f,
                                    "time",
                                    0.75f,
                                    "easetype",
                                    iTween.EaseType.linear,
                                    "onupdate",
                                    "OnUpdateJumpAfterBurst",
                                    "oncomplete",
                                    "OnComplete"
                            }));
                        }
                        else
                        {
                            base.transform.localPosition += this.velocity * Time.deltaTime;
                        }
                    }
                    break;
                }
            case MoveType.MeltFall:
                break;
        }
    }

    private void OnUpdateMeltFall(float value)
    {
        // The already eased value is squared again. At 0.5 the text has moved down 10 of its 40
        // units, its height scale is about 0.98 on its way from 0.8 to 1.5, and its alpha is 75%
        // of the base.
        base.transform.localPosition = Vector3.Lerp(this.basePosition, this.basePosition + new Vector3(0f, -1f, 0f) * 40f, value * value);
        base.transform.localScale = new Vector3(1f, Mathf.Lerp(1.5f, 0.8f, 1f - value * value), 1f);
        this.text.color = Color.Lerp(this.baseColor, new Color(this.baseColor.r, this.baseColor.g, this.baseColor.b, 0f), value * value);
    }

    private void OnUpdateJumpAfterBurst(float value)
    {
        // The angle sweeps from 30 to 180 degrees, and the constant converts degrees to radians.
        // The scale therefore starts at 1, peaks at 2 when value is 0.4, and shrinks to 0 at the
        // end.
        float d = Mathf.Sin((30f + value * 150f) * 0.0174532924f) * 2f;
        base.transform.localScale = Vector3.one * d;
        this.text.color = Color.Lerp(this.baseColor, new Color(1f, 1f, 1f, 0f), value);
    }

    private void OnComplete()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }
}
