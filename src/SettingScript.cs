/*
 * Shows or hides the assigned board object, flipping its state on each call.
 */
using UnityEngine;

public class SettingScript : MonoBehaviour
{
    public GameObject board;
    public void Settings()
    {
        board.SetActive(!board.activeSelf);
    }
}
