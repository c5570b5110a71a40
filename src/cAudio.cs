using UnityEngine;

// Music and sounds: the table's music plays while music is on; a sound plays (its object switched on) while sound is on.
public static class cAudio
{
	public enum Sound { coinBuyComplete, coinRegen, fairySpawn, fireWork, karmaCoin, karmaCollect, karmaUp, limiterBuzz, specialAppear }

	public static void Initialize()
	{
		cOptions.Initialize();
	}

	private static pAudioReferences refs
	{
		get
		{
			if (cOptions.audioRefs == null)
				Initialize();
			return cOptions.audioRefs;
		}
	}

	public static void UpdateMusic()
	{
		bool musicOn = cMasterPrefs.Instance.MusicSoundOn;
		NGUITools.SetActive(refs.BGMusicOcean.gameObject, musicOn && cTable.IsOceanTable());
		NGUITools.SetActive(refs.BGMusicJungle.gameObject, musicOn && cTable.IsJungleTable());
	}

	public static void PlaySound(Sound sound)
	{
		if (!cMasterPrefs.Instance.AfxSoundOn)
			return;

		GameObject source = refs.sounds[(int)sound];
		NGUITools.SetActive(source, false);
		NGUITools.SetActive(source, true);
	}
}
