/*
 * On Awake, adds the Common scene unless an object tagged Common already exists, so the scene is
 * not loaded again while one is present.
 */
using UnityEngine;

public class LoadCommonObjects : MonoBehaviour
{
    private const string COMMON_TAG = "Common";
    private const string COMMON_SCENE = "Common";

    private void Awake ()
    {
        GameObject go = GameObject.FindWithTag (COMMON_TAG);
        if (go == null) {
            Application.LoadLevelAdditive (COMMON_SCENE);
        }
    }
}
