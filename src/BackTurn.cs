/*
 * Each frame, disables the back button while logic.MovedNull() is true or logic.changingturn is
 * set. Pressing the button calls logic.Undo.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackTurn : MonoBehaviour
{    [SerializeField] Button button;   [SerializeField] LogicScript logic;    void Update()
    {        if(logic.MovedNull() || logic.changingturn){            button.interactable = false;        }else{            button.interactable = true;        }    }    public void Back(){       logic.Undo();    }}
