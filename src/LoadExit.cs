/*
 * UI actions that load a scene by build index, quit the app, or reload the active scene. A reload
 * also stores "n" under the Moves preference and clears the moves on the Logic Grid's LogicScript.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadExit : MonoBehaviour
{
    public void Load(int scene){
        SceneManager.LoadScene(scene);
    }
    public void Quit(){
        Application.Quit();
    }
    public void Reload(){
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.SetString("Moves", "n");
        GameObject.Find("Logic Grid").GetComponent<LogicScript>().ClearMoves();
    }
}
