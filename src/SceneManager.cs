/*
 * Additively loads a serialized list of scenes on top of the current one when the first
 * SceneManager awakens, using a static flag so later instances destroy themselves.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// このクラスがなくても怒られはしないが一応引っかけておく
/// </summary>
public class SceneManager : Singleton<SceneManager>
{
    /// <summary>
    /// 二重呼び出しに対しセマフォ的な性質を持たせる
    /// </summary>
    static private bool m_Semaphore = false;

    /// <summary>
    /// あらかじめどのシーンをマージするか登録しておく
    /// </summary>
    [SerializeField]
    private List<string>	m_MergeScene = new List<string>();

    /// <summary>
    /// マージするシーンをロードする
    /// </summary>
    void Awake()
    {
        // Nothing here resets the flag, so any later instance, including one inside a merged
        // scene, is destroyed.
        if (m_Semaphore)
        {
            Destroy(gameObject);
            return ;
        }

        m_Semaphore = true;
        
        string	currentLevel = Application.loadedLevelName;
        foreach(string sceneName in m_MergeScene)
        {
            // Skips the already loaded scene so it is not loaded a second time.
            if (sceneName == currentLevel)
            {
                continue ;
            }
            
            Application.LoadLevelAdditive(sceneName);
        }
    }
}
