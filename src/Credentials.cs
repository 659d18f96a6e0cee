using UnityEngine;
using President;

/// <summary>
/// The hosts the game talks to, set on the scene object: API requests go to
/// https://{region}.{apiHost}/ajax/..., assets and master data to http://{assetHost}/...,
/// cookies are set for domain. dontEncrypt sends requests as plain JSON (debug servers).
/// </summary>
public class Credentials : SingletonBehaviour<Credentials>
{
	public string apiHost;
	public string assetHost;
	public string domain;
	public bool dontEncrypt;

	public static Credentials defaultCredentials
	{
		get { return Instance; }
	}
}
