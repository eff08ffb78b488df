/*
 * Gives each configured Sound its own AudioSource on Awake, copying the clip, volume, pitch and
 * loop settings, so sounds can later be played by name. Start begins the entry named Music.
 */
using System;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [field: SerializeField] public Sound[] sounds {get; private set;}

    public float volE;
    public float volM;

    private void Awake(){
        volE = 1;
        volM = 1;
        foreach (Sound sound in sounds){
            sound.source = gameObject.AddComponent<AudioSource>();
            sound.source.clip = sound.clip;
            sound.source.volume = sound.volume;
            sound.source.pitch = sound.pitch;
            sound.source.loop = sound.loop;
        }
    }
    void Start()
    {
        Play("Music");
    }
    public void Play(string name){
        // Linear search where the first matching name wins. An unknown name only logs a message
        // and does not throw.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s != null)
            s.source.Play();
        else
            Debug.Log("Sound name "+ name +" not found.");
    }
}
