/*
 * Scrolls this object upward 2.5 units per step, waiting 0.01 s between steps, for 600 steps times
 * the canvas scale factor (1200 at factor 2).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextScrawlScript : MonoBehaviour
{
    public Canvas canvas;
    void Start()
    {
        StartCoroutine(move());
    }
    private IEnumerator move()
    {
        for (int i = 0; (i < 600 * canvas.scaleFactor); i++)
        {
            transform.position += new Vector3(0, 2.5f, 0);
            yield return new WaitForSeconds(0.01f);
        }
    }
}
