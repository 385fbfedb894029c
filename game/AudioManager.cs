/*
 * Keeps the last awoken instance in Instance and plays SFXClipsArr clips one-shot through an
 * AudioSource added in Awake, so PlaySFX needs Awake to have run first and an index inside the
 * array.
 */
using UnityEngine;

/// <summary>
/// Plays sound effects by their index in SFXClipsArr.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioClip[] SFXClipsArr;

    private AudioSource _audioSource;
    private static AudioManager _reference;

    public static AudioManager Instance
    {
        get { return _reference; }
    }

    void Awake()
    {
        _reference = this;
        _audioSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlaySFX(int index, float volume = 1f)
    {
        _audioSource.PlayOneShot(SFXClipsArr[index], volume);
    }
}
