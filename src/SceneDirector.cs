/*
 * Scene navigation for UI buttons. It loads the level-1 or level-4 main scene, either directly or
 * by the first switched-on toggle, or quits the application.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneDirector : MonoBehaviour
{
    [SerializeField] private List<Toggle> toggles = new List<Toggle>();
    public void Move_Main()
    {
        // インスペクタに設定したToggleの数だけ繰り返す
        foreach (Toggle toggle in toggles)
        {
            if (toggle.isOn)
            {
                // As in LvChange, any name other than ToggleLv1 leads to MainLv4, and with no
                // toggle on no scene loads.
                if (toggle.name == "ToggleLv1")
                {
                    SceneManager.LoadScene("MainLv1");
                }
                else
                {
                    SceneManager.LoadScene("MainLv4");
                }
                return;
            }
        }
    }
    public void Move_Lv1()
    {
        SceneManager.LoadScene("MainLv1");

    }
    public void Move_Lv4()
    {
        SceneManager.LoadScene("MainLv4");

    }
    public void Move_End()
    {
        // Application.Quit has no effect when running in the editor.
        Application.Quit();
    }
}
