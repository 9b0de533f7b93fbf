using UnityEngine;

/// <summary>
/// UI sound effects, each on its own AudioSource; silent while sound is switched off.
/// </summary>
public class SoundManger : MonoBehaviour
{
    public static SoundManger instance;

    public AudioSource clickSound;
    public AudioSource coinCountSound;
    public AudioSource sealSound;
    public AudioSource winSound;
    public AudioSource failSound;

    void Awake()
    {
        instance = this;
        clickSound = gameObject.AddComponent<AudioSource>();
        coinCountSound = gameObject.AddComponent<AudioSource>();
        coinCountSound.loop = true;
        sealSound = gameObject.AddComponent<AudioSource>();
        winSound = gameObject.AddComponent<AudioSource>();
        failSound = gameObject.AddComponent<AudioSource>();
    }

    void Play(AudioSource source)
    {
        if (GameStateManager.enableSound)
        {
            source.Play();
        }
    }

    public void PlayClickSound()
    {
        Play(clickSound);
    }

    /// <summary>
    /// The counting sound loops while the balance counts up and stops when it ends.
    /// </summary>
    public void PlayCoinCount(bool play)
    {
        if (!play)
        {
            coinCountSound.Stop();
        }
        else if (!coinCountSound.isPlaying)
        {
            Play(coinCountSound);
        }
    }

    public void PlaySealSound()
    {
        Play(sealSound);
    }

    public void PlayCompleteSound(bool win)
    {
        Play(win ? winSound : failSound);
    }
}
