/*
 * Shows the title and image for level 1 or level 4 and hides the other pair. The choice comes from
 * the first switched-on toggle in the inspector list when OnClickToggle runs. ChgLv1 and ChgLv4
 * can also be wired to buttons directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;

public class LvChange : MonoBehaviour
{
    [SerializeField] private List<Toggle> toggles = new List<Toggle>();
    public GameObject titleLv1;
    public GameObject ImgLv1;
    public GameObject titleLv4;
    public GameObject ImgLv4;

    public void OnClickToggle()
    {
        foreach (Toggle toggle in toggles)
        {
            if (toggle.isOn)
            {
                // Only the name ToggleLv1 selects level 1, and any other switched-on toggle
                // selects level 4. When no toggle is on, nothing changes.
                if (toggle.name == "ToggleLv1")
                {
                    ChgLv1();
                }
                else
                {
                    ChgLv4();
                }
                return;
            }
        }
    }
    public void ChgLv1()
    {
        titleLv1.SetActive(true);
        ImgLv1.SetActive(true);
        titleLv4.SetActive(false);
        ImgLv4.SetActive(false);
    }
    public void ChgLv4()
    {
        titleLv1.SetActive(false);
        ImgLv1.SetActive(false);
        titleLv4.SetActive(true);
        ImgLv4.SetActive(true);
    }
}
