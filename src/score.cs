/*
 * On the result screen, shows the height YukiGenerator recorded and hides the ImgName object when
 * the height is under OkScore. When the height beats the best stored under TopScoreName in
 * PlayerPrefs, it saves the new value and shows a new-record message.
 */
using UnityEngine;
using UnityEngine.UI;

public class score : MonoBehaviour
{
    public string TopScoreName = "TOPSCORE_LV1";
    public string ImgName = "ganba";
    public float OkScore = 5;

    public Text ScoreText;
    public Text RenewText;

    private string topScore;
    private string txtScore;
    private GameObject img;
    private void Start()
    {
        txtScore = YukiGenerator.getScore();
        ScoreText.text = string.Format("記録：{0} m", txtScore);
        topScore = PlayerPrefs.GetString(TopScoreName);
        // A missing key gives an empty string, which is treated as 0 so parsing succeeds.
        if (topScore.Length == 0)
        {
            topScore = "0";
        }
        float size = float.Parse(txtScore);
        float topsize = float.Parse(topScore);
        img = GameObject.Find(ImgName);
        if(size < OkScore)
        {
            // A zero scale hides the image while leaving it active.
            img.transform.localScale = new Vector3(0, 0, 0);
        }
        // A height equal to the stored best is not a new record.
        if (size > topsize)
        {
            RenewText.text = "記録更新！！";
            PlayerPrefs.SetString(TopScoreName, txtScore);
            PlayerPrefs.Save();
        }
    }

    void Update()
    {
    }
}
