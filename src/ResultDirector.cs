/*
 * Loads the scene named in MoveScene on the frame the left mouse button goes down.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResultDirector : MonoBehaviour
{
    public string MoveScene = "";
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            SceneManager.LoadScene(MoveScene);
        }
    }
}
