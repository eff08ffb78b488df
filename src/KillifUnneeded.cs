/*
 * On Start, if logic.MovesNull() is true, waits one second, calls logic.MoveGO and destroys
 * itself. Otherwise it enables its first child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KillifUnneeded : MonoBehaviour
{    [SerializeField] LogicScript logic;    private void Start() {        if(logic.MovesNull()){            StartCoroutine(Null());        }else{            transform.GetChild(0).gameObject.SetActive(true);        }    }    IEnumerator Null()    {        yield return new WaitForSeconds(1);        logic.MoveGO();        Destroy(gameObject);    }
}
