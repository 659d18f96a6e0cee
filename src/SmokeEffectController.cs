/*
 * Outlines a building footprint with temporary smoke puffs. Each puff is placed from the parent
 * position using the OffectX and OffectY step vectors plus Offset, and is destroyed after duration
 * seconds.
 */
using UnityEngine;

public class SmokeEffectController : Singleton<SmokeEffectController> {
    [SerializeField]
    private GameObject SmokePrefab;

    [SerializeField]
    private GameObject LargeSmokePrefab;

    [SerializeField]
    private float duration = 1f;

    public Vector3 OffectX;
    public Vector3 OffectY;

    public Vector3 Offset = new Vector3(-50f, 0f, 0f);

    public iTween.EaseType dropEaseType;
    public float dropHeight;
    public float dropTime;

    public float buildWaitTime;
    public float shakeTime;

    public void Show(Transform parent, Vector2 shape, bool isLarge)
    {
        // The shape is truncated to whole cells, so 2.7 counts as 2.
        int x = (int)shape.x;
        int y = (int)shape.y;

        // Places x + 1 puffs along each of the edges at row 0 and row y. The second loop fills
        // rows 1 to y - 1 on both sides and skips the corners. For shape (2, 3) that gives 6 + 4 =
        // 10 puffs.
        for (int i = 0; i < x + 1; i++)
        {
            GameObject temp = GameObject.Instantiate(isLarge ? LargeSmokePrefab : SmokePrefab);
            temp.transform.position = parent.position + OffectX * i + Offset + (i != 0 ? new Vector3(0, 0, 30) : Vector3.zero);
            temp.transform.parent = transform;

            GameObject.Destroy(temp, duration);

            temp = GameObject.Instantiate(isLarge ? LargeSmokePrefab : SmokePrefab);
            temp.transform.position = parent.position + OffectX * i + OffectY * y + Offset;
            temp.transform.parent = transform;

            GameObject.Destroy(temp, duration);
        }

        for (int i = 1; i < y; i++)
        {
            GameObject temp = GameObject.Instantiate(isLarge ? LargeSmokePrefab : SmokePrefab);
            temp.transform.position = parent.position + OffectY * i + Offset;
            temp.transform.parent = transform;

            GameObject.Destroy(temp, duration);

            temp = GameObject.Instantiate(isLarge ? LargeSmokePrefab : SmokePrefab);
            temp.transform.position = parent.position + OffectY * i + OffectX * x + Offset + new Vector3(0, 0, 30);
            temp.transform.parent = transform;

            GameObject.Destroy(temp, duration);
        }
    }
}
