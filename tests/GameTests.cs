/*
 * Each test plays a scene through Host.Run with a list of typed commands, then checks either the
 * printed screens or the static engine state the run leaves behind: the current scene, its active
 * objects and PlayerPrefs. Every Play loads its scene afresh, but PlayerPrefs and static fields
 * such as YukiGenerator.score carry over between runs, so some tests set them first and then load
 * a result scene directly. Objects are looked up with GameObject.Find and FindGameObjectsWithTag,
 * which see only active objects, so a hidden object reads as null.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, so the tests run one at a time: the engine's state is static.
public class GameTests
{
    /// <summary>
    /// Input ends after the last command, which ends the run; the returned text holds every screen
    /// printed, and the last loaded scene stays current for the asserts.
    /// </summary>
    static string Play(string scene, params string[] commands)
    {
        var output = new StringWriter();
        Host.Run(scene, new StringReader(string.Join("\n", commands)), output);
        return output.ToString();
    }

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// Only clones are found here: the Player-tagged prefab left the object list at the first load.
    /// </summary>
    static GameObject[] Pieces() => GameObject.FindGameObjectsWithTag("Player");

    [Fact]
    public void TitleTextBlinks()
    {
        // Screens are printed after the load frame, after 5 more frames and after 20 more; each
        // alpha may match any of those screens.
        var screen = Play("Title", "wait 5", "wait 20");
        Assert.Contains("Title: \"Title\" alpha 0.74", screen);
        Assert.Contains("Title: \"Title\" alpha 0.91", screen);
    }

    [Fact]
    public void LevelToggleShowsItsLevel()
    {
        Play("Title", "press ToggleLv4");
        Assert.NotNull(GameObject.Find("titleLv4"));
        Assert.NotNull(GameObject.Find("ImgLv4"));
        Assert.Null(GameObject.Find("titleLv1"));
        Assert.Null(GameObject.Find("ImgLv1"));
    }

    [Fact]
    public void WithNoToggleOnNothingChangesAndNothingLoads()
    {
        Play("Title", "press ToggleLv4");
        GameObject.Find("ToggleLv4").GetComponent<Toggle>().isOn = false;
        GameObject.Find("LvChange").GetComponent<LvChange>().OnClickToggle();
        GameObject.Find("SceneDirector").GetComponent<SceneDirector>().Move_Main();
        Engine.Frame();
        Assert.Equal("Title", Engine.scene);
        Assert.NotNull(GameObject.Find("titleLv4"));
        Assert.Null(GameObject.Find("titleLv1"));
    }

    [Fact]
    public void TitleButtonsLoadTheLevelsAndEndQuits()
    {
        Play("Title", "press ToggleLv4", "press Start");
        Assert.Equal("MainLv4", Engine.scene);
        Play("Title", "press Lv1");
        Assert.Equal("MainLv1", Engine.scene);
        // End quits, so the run stops before it reads "press Lv1", and the scene stays Title.
        Play("Title", "press End", "press Lv1");
        Assert.True(Application.quit);
        Assert.Equal("Title", Engine.scene);
    }

    [Fact]
    public void UTitleClickLoadsMainU()
    {
        Play("TitleU", "click");
        Assert.Equal("MainU", Engine.scene);
    }

    [Fact]
    public void HeldPieceFollowsTheMouseDropsAndTheNextWaitsUntilItSettles()
    {
        // "click 2" puts the held piece at x 2 before its release; ten frames later it has dropped
        // below its holding height of 3.
        Play("MainLv1", "click 2", "wait 10");
        Assert.Single(Pieces());
        Assert.Equal(2, Pieces()[0].transform.position.x);
        Assert.True(Pieces()[0].transform.position.y < 3);
        Play("MainLv1", "click 2", "wait 60");
        Assert.Equal(2, Pieces().Length);
        // The first piece rests with its 1-unit box on the stage top at 0, so its centre is at
        // 0.5; the next piece is held at 3.
        Assert.Equal(0.5f, Pieces()[0].transform.position.y);
        Assert.Equal(3, Pieces()[1].transform.position.y);
    }

    [Fact]
    public void RotateTurnsTheHeldPieceAndItsReleaseDoesNotDrop()
    {
        Play("MainLv1", "press Rotate", "wait 30");
        var piece = Assert.Single(Pieces());
        Assert.Equal(-30, piece.transform.eulerAngles.z);
        Assert.Equal(3, piece.transform.position.y);
        Assert.True(piece.GetComponent<Rigidbody2D>().isKinematic);
    }

    [Fact]
    public void ViewRisesWhileAStackOfThreeTouchesTheCamera()
    {
        // Three drops at x 0 stack to a top of 3, which lies inside the camera's view band of 2.25
        // to 2.75 while the camera is at 0.
        Play("MainU", "click", "wait 60", "click", "wait 60", "click", "wait 20", "click 2", "wait 100");
        Assert.Equal(4, Pieces().Length);
        float rise = GameObject.Find("Main Camera").transform.position.y;
        Assert.Equal(0.9f, rise, 3);
        // taiyou and the held height each end 0.9 above where they start (6 and 3), matching the
        // camera's rise.
        Assert.Equal(6.9f, GameObject.Find("taiyou").transform.position.y, 3);
        Assert.Equal(3.9f, GameObject.Find("YukiGenerator").GetComponent<YukiGenerator>().pivotHeight, 3);
        Assert.Equal(3.9f, Pieces()[3].transform.position.y, 3);
    }

    [Fact]
    public void FallenPieceOrRetryEndsTheRound()
    {
        // x 9 is past the stage's right edge at 2.5, so the piece falls with nothing under it.
        Play("MainLv1", "click 9", "wait 200");
        Assert.Equal("ResultLv1", Engine.scene);
        Play("MainU", "press Retry");
        Assert.Equal("ResultU", Engine.scene);
    }

    [Fact]
    public void RoundScoresAndItsResultStoresANewBestShownAsTopNextRound()
    {
        PlayerPrefs.SetString("TOPSCORE_LV4", "3");
        // "click 0.4" lands within a piece's width of the first piece, so the second stacks on it;
        // the rotated third is dropped at x 6, off the stage.
        var screen = Play("Title", "press ToggleLv4", "press Start", "click 0", "wait 60", "click 0.4", "wait 60",
            "press Rotate", "click 6", "wait 200");
        Assert.Contains("Top:3m", screen);
        Assert.Contains("Score:4.50m", screen);
        Assert.Equal("記録：3.50 m", Text("ScoreText"));
        Assert.Equal("記録更新！！", Text("RenewText"));
        Assert.Equal(0, GameObject.Find("ganba").transform.localScale.x);
        Assert.Equal("3.50", PlayerPrefs.GetString("TOPSCORE_LV4"));
        // The stored best is shown again when the next Lv4 round starts.
        Assert.Contains("Top:3.50m", Play("Title", "press Lv4"));
    }

    [Fact]
    public void UResultStoresTheNewBest()
    {
        YukiGenerator.score = "2.50";
        PlayerPrefs.SetString("TOPSCOREU", "1");
        Play("ResultU");
        Assert.Equal("記録：2.50 m", Text("ScoreText"));
        Assert.Equal("記録更新！！", Text("RenewText"));
        Assert.Equal(0, GameObject.Find("ganbaU").transform.localScale.x);
        Assert.Equal("2.50", PlayerPrefs.GetString("TOPSCOREU"));
    }

    [Fact]
    public void AHeightEqualToTheBestKeepsItAndTheCheerStaysFromItsThreshold()
    {
        // The score "5" and the stored "5.00" differ as strings but not as numbers, and the stored
        // text stays as it was.
        YukiGenerator.score = "5";
        PlayerPrefs.SetString("TOPSCORE_LV1", "5.00");
        Play("ResultLv1");
        Assert.Equal("", Text("RenewText"));
        Assert.Equal("5.00", PlayerPrefs.GetString("TOPSCORE_LV1"));
        Assert.Equal(1, GameObject.Find("ganba").transform.localScale.x);
        YukiGenerator.score = "3";
        PlayerPrefs.SetString("TOPSCOREU", "3.00");
        Play("ResultU");
        Assert.Equal("", Text("RenewText"));
        Assert.Equal("3.00", PlayerPrefs.GetString("TOPSCOREU"));
        Assert.Equal(1, GameObject.Find("ganbaU").transform.localScale.x);
    }

    [Fact]
    public void ResultClickLoadsItsTitle()
    {
        YukiGenerator.score = "0";
        Play("ResultU", "click");
        Assert.Equal("TitleU", Engine.scene);
    }
}
