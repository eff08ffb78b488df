/*
 * Keeps this whole object alive across scene loads, then immediately loads build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DontDestoryLoad : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        SceneManager.LoadScene(1);
    }

}
