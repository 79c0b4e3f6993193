// Stand-in for Google VR's spatial audio source (GvrAudioSource): it plays through the object's
// AudioSource, with occlusion as a plain setting. Nothing is heard. Not Google's code.
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class GvrAudioSource : MonoBehaviour
{
    public bool occlusionEnabled;

    AudioSource source => GetComponent<AudioSource>();

    public AudioClip clip { get => source.clip; set => source.clip = value; }
    public float volume { get => source.volume; set => source.volume = value; }
    public bool loop { get => source.loop; set => source.loop = value; }
    public bool isPlaying => source.isPlaying;

    public void Play() => source.Play();
    public void PlayOneShot(AudioClip clip) => source.PlayOneShot(clip);
}
