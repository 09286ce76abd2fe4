/*
 * Loads the MainU scene on any frame where the left mouse button is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleDirectorU : MonoBehaviour
{
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            SceneManager.LoadScene("MainU");
        }
    }
}
