/*
 * Ends the prologue. TextBox.PressBoxButtonProloge sets isBakuhatu when the last line has been
 * read; the next Update clears it, shakes the display for the explosion and loads Home.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PrologeMaster : MonoBehaviour
{
    public static bool isBakuhatu;

    void Update()
    {
        if (isBakuhatu)
        {
            isBakuhatu = false;
            CommonCanvas.ShakeDisplay();
            SceneManager.LoadScene("Home");
        }
    }
}
