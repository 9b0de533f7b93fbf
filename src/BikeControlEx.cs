using UnityEngine;

/// <summary>
/// The player's bike in the level scene: it rides forward at moveSpeed (units per second) with its
/// engine sound on while sound is on. The touch controls' right side speeds it up and the left side
/// slows it down; in the first-ride tutorial riding into the traffic's car is a hit.
/// </summary>
public class BikeControlEx : MonoBehaviour
{
    public static BikeControlEx instance;

    public float moveSpeed = 10f;
    const float SpeedStep = 2f;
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
        float z = transform.position.z;
        transform.Translate(new Vector3(0, 0, moveSpeed * Time.deltaTime));
        GameObject car = LevelManager.instance.traffic;
        if (UINewBie.instance != null && car != null && car.activeSelf
            && z < car.transform.position.z && transform.position.z >= car.transform.position.z)
        {
            UINewBie.instance.HiteModelCar();
        }
    }

    public void SpeedUp()
    {
        moveSpeed += SpeedStep;
    }

    public void SlowDown()
    {
        moveSpeed = Mathf.Max(0, moveSpeed - SpeedStep);
    }

    public void StopMotoSound()
    {
        motoSound.Stop();
    }
}
