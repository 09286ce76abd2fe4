/*
 * Runs the stacking loop. A random piece spawns kinematic at pivotHeight, follows the mouse
 * horizontally while the button is held, and drops on release. The next piece waits until no
 * record in Yuki.isMoves is moving. StateReset clears isFall and isGene 0.1 s after each drop,
 * which lets Update start GenerateAnimal again. Once more than two Player-tagged objects exist,
 * the camera, spawn height and taiyou climb until the camera trigger is clear. The stack height is
 * shown as text and copied into a static string that the result scene reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class YukiGenerator : MonoBehaviour
{
    public GameObject[] animals;
    public Camera mainCamera;
    /// <summary>
    /// Pieces dropped so far, reset to 0 in Init.
    /// </summary>
    public static int animalNum;
    /// <summary>
    /// When set, Update loads MoveTitle on its next frame.
    /// </summary>
    public static bool isGameOver;
    private GameObject geneAnimal;
    public bool isGene;
    public bool isFall;

    //スコア表示
    private GameObject hText;
    private GameObject topText;
    private GameObject taiyou;
    public float pivotHeight = 3.0f;
    GameObject[] players;
    /// <summary>
    /// The height text captured at each spawn, without "Score:" and "m". It is read through
    /// getScore after the result scene loads.
    /// </summary>
    public static string score;
    /// <summary>
    /// PlayerPrefs key whose stored best height is shown in TopText at start.
    /// </summary>
    public string SaveTopText = "TOPSCORE_LV1";
    public string MoveTitle = "Title";
    public string MoveResult = "ResultLv1";


    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    private void Init()
    {
        // 初期化する
        animalNum = 0;
        isGameOver = false;
        // The list is static and outlives scene loads. Records from the previous round must be
        // dropped here, or CheckMove would still see them.
        Yuki.isMoves.Clear();

        // StateReset runs for the whole scene and answers each isFall raised on drop.
        StartCoroutine(StateReset());
        hText = GameObject.Find("HighText");
        taiyou = GameObject.Find("taiyou");
        // A snapshot that GenerateAnimal refreshes before each spawn, so CheckHeight sees pieces
        // up to the latest spawn.
        players = GameObject.FindGameObjectsWithTag("Player");
        topText = GameObject.Find("TopText");

        topText.GetComponent<Text>().text = "Top:" + PlayerPrefs.GetString(SaveTopText) + "m";
    }

    // Update is called once per frame
    void Update()
    {
        if (isGameOver)
        {
            SceneManager.LoadScene(MoveTitle);
            return;
        }

        CheckHeight();

        // A rotate press ends with its release, wherever it lands.
        if (!Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0))
        {
            RotateButton.onButtonDown = false;
        }
        // While any piece moves, no spawning, dragging or dropping happens this frame.
        if (CheckMove(Yuki.isMoves))
        {
            return;
        }
        if (!isGene)
        {
            StartCoroutine(GenerateAnimal());
            // Set at once so only one GenerateAnimal runs per cycle, even if it waits on the
            // camera.
            isGene = true;
        }
        else
        {
            // Only x follows the mouse, and y stays at pivotHeight, which rises as the camera
            // climbs.
            Vector2 pos = new Vector2(mainCamera.ScreenToWorldPoint(Input.mousePosition).x, pivotHeight);
            // Until the next spawn, geneAnimal is the dropped piece.
            bool held = geneAnimal.GetComponent<Rigidbody2D>().isKinematic;

            // 左クリックをしたら出力する
            if (Input.GetMouseButtonUp(0))
            {

                // A release ending a rotate-button press does not drop. Since held turns false
                // once dropped, each piece drops only once.
                if (!RotateButton.onButtonDown && held)
                {
                    geneAnimal.transform.position = pos;
                    geneAnimal.GetComponent<Rigidbody2D>().isKinematic = false;
                    animalNum++;
                    // isFall wakes StateReset and blocks RotateAnimal.
                    isFall = true;
                }
                RotateButton.onButtonDown = false;
            }
            else
            {
                if (Input.GetMouseButton(0) && held)
                {
                    geneAnimal.transform.position = pos;
                }
            }
        }
    }
    IEnumerator StateReset()
    {
        while (!isGameOver)
        {
            yield return new WaitUntil(() => isFall);
            // The delay gives the dropped piece time to start moving, so CheckMove holds off the
            // next spawn until it settles.
            yield return new WaitForSeconds(0.1f);
            isFall = false;
            isGene = false;
        }
    }

    IEnumerator GenerateAnimal()
    {
        players = GameObject.FindGameObjectsWithTag("Player");
        // The camera only climbs once more than two Player-tagged objects exist.
        if (players.Length > 2)
        {
            // Each frame, camera, spawn height and taiyou rise 0.1 while the trigger flag stays
            // set, so three frames lift all three by 0.3.
            while (CameraController.isCollision)
            {
                yield return new WaitForEndOfFrame();
                mainCamera.transform.Translate(0, 0.1f, 0);
                pivotHeight += 0.1f;
                taiyou.transform.Translate(0, 0.1f, 0);
            }
        }
        geneAnimal = Instantiate(animals[Random.Range(0, animals.Length)], new Vector2(0, pivotHeight), Quaternion.identity);
        geneAnimal.GetComponent<Rigidbody2D>().isKinematic = true;
        // Takes the text CheckHeight last wrote, so "Score:4.25m" becomes "4.25".
        score = hText.GetComponent<Text>().text.Replace("Score:", "");  
        score = score.Replace("m", "");
    }

    public void RotateAnimal()
    {
        // Turns 30 degrees clockwise, but only a held piece that has not been dropped.
        if (!isFall && geneAnimal.GetComponent<Rigidbody2D>().isKinematic)
        {
            geneAnimal.transform.Rotate(0.0f, 0.0f, -30);
        }
    }

    public void Retry()
    {
        SceneManager.LoadScene(MoveResult);
    }

    /// <summary>
    /// True if any registered piece is moving. A null or empty list counts as still.
    /// </summary>
    private bool CheckMove(List<MovingU> isMoves)
    {
        if (isMoves == null)
        {
            return false;

        }

        foreach (MovingU isMove in isMoves)
        {
            if (isMove.isMove)
            {
                return true;
            }
        }
        return false;
    }

    void CheckHeight()
    {
        float maxHeight = 0.0f;
        float checkHeight = 0.0f;
        foreach (GameObject player in players)
        {
            checkHeight = player.transform.position.y + 3;
            // Height is y + 3, so a piece at y 1.25 reads 4.25. A piece sitting exactly at
            // pivotHeight, the one still held, is skipped. Since maxHeight starts at 0, the shown
            // value never goes below 0.
            if (player.transform.position.y != pivotHeight && checkHeight > maxHeight)
            {
                maxHeight = checkHeight;
            }
            
        }

        // F2 gives two decimals, which GenerateAnimal later strips back to a bare number.
        hText.GetComponent<Text>().text = "Score:" + maxHeight.ToString("F2") + "m";
    }

    public static string getScore()
    {
        return score;
    }
}
