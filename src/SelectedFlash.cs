/*
 * Highlights the object assigned to selectedObject by tinting its renderer material and pulsing
 * the red channel. While an object is set, Update reapplies the Standard shader and the current
 * colour every frame and starts a single Flash coroutine. The coroutine steps redCol by 25 every
 * 0.1 seconds, and Update picks up each change on the next frame. When selectedObject becomes
 * null, the coroutine is stopped and the last highlighted object is set back to white.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SelectedFlash : MonoBehaviour
{
    public GameObject selectedObject;
    public int redCol;
    public int greenCol;
    public int blueCol;
    public bool flashingIn = true;
    public bool lookingAtObject;
    public bool startedFlashing;
    Shader standardShader;
    /// <summary>
    /// Holds the last highlighted object so that it can be reset to white after selectedObject is
    /// cleared.
    /// </summary>
    GameObject flashedObject;
    Coroutine flash;

    void Awake()
    {
        standardShader = Shader.Find("Standard");
    }

    void Update()
    {
        if(selectedObject!=null)
        {
            Debug.Log("Вижу нужный объект");
            selectedObject.GetComponent<Renderer>().material.shader = standardShader;
            selectedObject.GetComponent<Renderer>().material.color = new Color32((byte)redCol, (byte)greenCol, (byte)blueCol, 255);
            lookingAtObject = true;
            flashedObject = selectedObject;
            if (!startedFlashing)
            {
                startedFlashing = true;
                flash = StartCoroutine(Flash());
            }
        }
        else
        {
            startedFlashing = false;
            lookingAtObject = false;
            StopCoroutine(flash);
            if (flashedObject != null)
            {
                flashedObject.GetComponent<Renderer>().material.color = new Color32(255, 255, 255, 255);
                flashedObject = null;
            }
        }
    }

    /// <summary>
    /// Red bounces between about 30 and 250 in steps of 25. For example, from 255 it falls to 30 in
    /// nine steps, and in that same pass it flips direction and climbs to 55.
    /// </summary>
    IEnumerator Flash()
    {
        while (lookingAtObject)
        {
            yield return new WaitForSeconds(0.1f);
            if (flashingIn)
            {
                if (redCol <= 30)
                {
                    flashingIn = false;
                }
                else
                    redCol -= 25;
            }

            if (!flashingIn)
            {
                if (redCol >= 250)
                {
                    flashingIn = true;
                }
                else
                    redCol += 25;
            }
        }
    }
}
