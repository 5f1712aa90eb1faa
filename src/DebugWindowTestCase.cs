/*
 * A MonoBehaviour that logs the text "example" whenever a key is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugWindowTestCase : MonoBehaviour
{
    void Start()
    {
    }

    void Update() {
        // anyKeyDown is true only on the frame a press begins, so holding a key logs once.
        if (Input.anyKeyDown)
        {
            DebugWindowExample.Log("example");
        }
    }
}
