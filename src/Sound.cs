/*
 * One serializable audio entry whose name, music flag, volume (0–1), pitch (0.1–3) and loop are
 * set in the inspector, while the AudioSource stays hidden.
 */
using UnityEngine;

[System.Serializable]
public class Sound
{
    [field: SerializeField] public string name { get; private set; }

    public AudioClip clip;

    /// <summary>
    /// VolumeAjuster compares this flag with its own, so it picks which slider controls the clip.
    /// </summary>
    [field: SerializeField] public bool music { get; private set; }

    [field: Range(0f, 1f)]
    [field: SerializeField] public float volume { get; private set; }

    [field: Range(.1f, 3f)]
    [field: SerializeField] public float pitch { get; private set; }

    [HideInInspector]
    public AudioSource source;

    [field: SerializeField] public bool loop { get; private set; }
}
