/*
 * MonoBehaviour base that keeps the first awakened instance of each derived type T in a static
 * field, exposes it through four equivalent accessors, and clears it when the application quits.
 */
using UnityEngine;

/// <summary>
/// Singleton is the base class which keeps the first instance of a MonoBehaviour.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	public Singleton()
	{
		
	}
    static Singleton()
    {
    }

	private static T instance;

    public static T GetInstance()
    {
        return instance;
    }

    public static T Instance
    {
        get
        {
            return instance;
        }
    }

    public static T I
    {
        get
        {
            return instance;
        }
    }

    public static T Current
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        // Later instances keep running but are never stored, and Initialize runs only for the
        // first one; until some Awake has run, the accessors return null.
        if (instance == null)
        {
            instance = this as T;
            ((Singleton<T>)instance).Initialize();
        }
    }

	protected virtual void Initialize()
	{

	}

    void OnApplicationQuit()
	{
		instance = null;
	}
}
