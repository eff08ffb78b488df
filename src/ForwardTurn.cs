using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Same gating as going back, but on ForwardNull; the button calls Redo.
/// </summary>
public class ForwardTurn : MonoBehaviour
{    [SerializeField] Button button;    [SerializeField] LogicScript logic;    void Update()
    {                  if (logic.ForwardNull() || logic.changingturn){            button.interactable = false;        }else{            button.interactable = true;        }    }    public void Forward(){       logic.Redo();    }}
