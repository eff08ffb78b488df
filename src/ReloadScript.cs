/*
 * Handles a yes/no prompt: both answers call MoveGO on the logic object, YES clearing moves first,
 * and then the prompt is destroyed.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class ReloadScript : MonoBehaviour
{
    [SerializeField] LogicScript logic;
    public void YESClicked()
    {
        logic.ClearMoves();
        logic.MoveGO();
        Kill();
      
    }
    public void NOClicked()
    {
        logic.MoveGO();
        Kill();        
    }
    void Kill()
    {
        // Removes the grandparent, so these buttons must sit two levels below the prompt's root
        // object.
        Destroy(transform.parent.parent.gameObject);
    }
}
