using UnityEngine;

/// <summary>
/// Plays the game's sound clips on the AudioSource of its object.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public AudioClip soundMetal;
    public AudioClip soundHit;
    public AudioClip soundWall;

    void Awake()
    {
        Instance = this;
    }

    public void GetSoundMetal()
    {
        PlaySound(soundMetal);
    }

    public void GetSoundHit()
    {
        PlaySound(soundHit);
    }

    public void GetSoundWall()
    {
        PlaySound(soundWall);
    }

    void PlaySound(AudioClip clip)
    {
        GetComponent<AudioSource>().clip = clip;
        GetComponent<AudioSource>().Play();
    }
}
