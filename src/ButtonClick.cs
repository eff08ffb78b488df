/*
 * Finds the AudioManager on Awake so PlayClick can play its ClickEff sound.
 */
using UnityEngine;

public class ButtonClick : MonoBehaviour
{
    private AudioManager audioManager;

    private void Awake() {
        audioManager = FindObjectOfType<AudioManager>();
    }
    public void PlayClick(){
        audioManager.Play("ClickEff");
    }
}
