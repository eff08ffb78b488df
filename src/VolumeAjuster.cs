/*
 * Writes the slider value into the audio manager's music or effects volume, depending on the music
 * flag, and applies it to each sound with a matching flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeAjuster : MonoBehaviour
{
    [SerializeField] private AudioManager audioManager;
    [SerializeField] private bool music;
    [SerializeField] private Slider slider;

    public void AlterAudio()
    {
        if (music)
        {
            audioManager.volM = slider.value;
        }
        else
        {
            audioManager.volE = slider.value;
        }
        // Each matching sound needs its source assigned, because its volume is written to
        // directly.
        foreach (Sound s in audioManager.sounds)
        {
            if (s.music == music)
            {
                s.source.volume = slider.value;
            }
        }
    }
}
