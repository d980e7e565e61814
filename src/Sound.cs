/*
 * Builds one hidden SoundPlayer object on first use, with one AudioSource for music and one for
 * effects, and plays clips loaded from Resources by name. Each call checks its mute pref before
 * playing.
 */
using UnityEngine;

// Sound effects and music, played on the AudioSources of a hidden object; the SeMute and BgmMute
// prefs silence them.
public static class Sound
{
    static GameObject player;
    static AudioSource bgmSource;
    static AudioSource seSource;

    static GameObject Player()
    {
        // Unity's null test also treats a destroyed object as missing, so a player lost with its
        // scene is rebuilt with fresh sources.
        if (!player)
        {
            player = new GameObject("SoundPlayer");
            player.SetActive(false);
            bgmSource = player.AddComponent<AudioSource>();
            seSource = player.AddComponent<AudioSource>();
        }
        return player;
    }

    public static void PlaySe(string name, int channel = -1, float volume = 1f)
    {
        // The pref is read on every call, so a change applies to the next sound; muting does not
        // stop music that is already playing.
        if (PlayerPrefs.GetInt("SeMute", 0) == 1)
        {
            return;
        }
        Player();
        seSource.PlayOneShot(Resources.Load<AudioClip>(name), volume);
    }

    public static void PlayBgm(string name, bool loop)
    {
        if (PlayerPrefs.GetInt("BgmMute", 0) == 1)
        {
            return;
        }
        Player();
        bgmSource.clip = Resources.Load<AudioClip>(name);
        bgmSource.loop = loop;
        bgmSource.Play();
    }

    public static void StopBgm()
    {
        // Building the player first keeps bgmSource from being null when nothing has played yet.
        Player();
        bgmSource.Stop();
    }
}
