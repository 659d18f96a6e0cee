/*
 * Plays numbered tutorial voice clips through the sound manager. It picks the clip name from the
 * current user's company id and records each played name so ReleasePlayedVoiceAssets can later
 * release them all and unload unused assets. SEHandle wraps the id of the playing sound and
 * converts to int implicitly.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models;

public class SEHandle
{
	public int handle;
	public SEHandle( int id )
	{
		handle = id;
	}

	public static implicit operator int( SEHandle val )
	{
		return val.handle;
	}
}

public static class InstructorVoicePlayer 
{
	private static List<string> m_LoadedVoiceKeys=new List<string>();

	public static SEHandle  Play ( int id, bool isStartTutorial )
	{
		var name = "";

		// Company id 1 selects the tu_lu_ prefix and any other id selects tu_pe_; D3 pads the id
		// to three digits, so 7 becomes 007.
		if (  Session.current.user.company.id == 1 )
			name = string.Format( "tu_lu_{0}", id.ToString("D3") );
		else
			name = string.Format( "tu_pe_{0}", id.ToString("D3") );

        m_LoadedVoiceKeys.Add(name);

		return new SEHandle( Singleton<SoundManager>.Instance.PlaySE( name ) );
	}

	public static void Stop( SEHandle handle )
	{
		Singleton<SoundManager>.Instance.StopSE( handle.handle );
	}

	public static void ReleasePlayedVoiceAssets()
	{
		foreach (var info in m_LoadedVoiceKeys)
		{
            Singleton<SoundManager>.Instance.ReleaseSE(info);
        }
		m_LoadedVoiceKeys.Clear();

        System.GC.Collect();
        UnityUtils.UnloadUnusedAssets();
        System.GC.Collect();
	}
}
