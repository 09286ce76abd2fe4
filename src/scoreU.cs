/*
 * On start, shows the last run's distance, hides the ganbaU image below 3 m, and saves the
 * distance as the new best when it beats the stored record.
 */
using UnityEngine;
using UnityEngine.UI;

public class scoreU : MonoBehaviour
{
    public Text ScoreText;
    public Text RenewText;
    string topScore;
    string txtScore;
    GameObject img;

    void Start()
    {
        txtScore = YukiGenerator.getScore();
        ScoreText.text = string.Format("記録：{0} m", txtScore);

        topScore = PlayerPrefs.GetString("TOPSCOREU");
        // A missing key yields an empty string, so default to zero before parsing.
        if (topScore.Length == 0)
        {
            topScore = "0";
        }

        float yourScore = float.Parse(txtScore);
        float topRecord = float.Parse(topScore);

        img = GameObject.Find("ganbaU");

        if (yourScore < 3) //3ｍ未満ならガールフレンドが応援してくれない
        {
            img.transform.localScale = new Vector3(0, 0, 0);
        }

        // A tie with the record does not count as a new best.
        if (yourScore > topRecord)
        {
            RenewText.text = "記録更新！！";
            PlayerPrefs.SetString("TOPSCOREU", txtScore);
            PlayerPrefs.Save();
        }
    }

    void Update()
    {

    }
}
