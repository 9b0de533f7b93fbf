using UnityEngine;

/// <summary>
/// The player's bike in the level scene: it rides forward at moveSpeed (units per second) with its
/// engine sound on while sound is on.
/// </summary>
public class BikeControlEx : MonoBehaviour
{
    public static BikeControlEx instance;

    public float moveSpeed = 10f;
    public AudioSource motoSound;

    public float speedKmh
    {
        get { return moveSpeed * 3.6f; }
    }

    void Awake()
    {
        instance = this;
        motoSound = gameObject.AddComponent<AudioSource>();
        motoSound.loop = true;
    }

    void Start()
    {
        if (GameStateManager.enableSound)
        {
            motoSound.Play();
        }
    }

    void Update()
    {
        transform.Translate(new Vector3(0, 0, moveSpeed * Time.deltaTime));
    }

    public void StopMotoSound()
    {
        motoSound.Stop();
    }
}
