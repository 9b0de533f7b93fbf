/*
 * Keeps two looping AudioSources, added on Awake, for menu and level music. The Play methods start
 * a track only while GameStateManager.enableMusic is on. The Stop methods halt it whatever that
 * setting is.
 */
using UnityEngine;

/// <summary>
/// Menu and level music, each on its own AudioSource; silent while music is switched off.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;

    public AudioSource menuMusic;
    public AudioSource levelMusic;

    void Awake()
    {
        instance = this;
        menuMusic = gameObject.AddComponent<AudioSource>();
        levelMusic = gameObject.AddComponent<AudioSource>();
        menuMusic.loop = true;
        levelMusic.loop = true;
    }

    public void PlayMusic()
    {
        // The isPlaying check keeps a repeated call from restarting the track from its beginning.
        if (GameStateManager.enableMusic && !menuMusic.isPlaying)
        {
            menuMusic.Play();
        }
    }

    public void StopMusic()
    {
        menuMusic.Stop();
    }

    public void PlayLevelMusic()
    {
        if (GameStateManager.enableMusic && !levelMusic.isPlaying)
        {
            levelMusic.Play();
        }
    }

    public void StopLevelMusic()
    {
        levelMusic.Stop();
    }
}
