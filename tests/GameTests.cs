/*
 * Checks the menu, the quiz and the ad callbacks by driving Program the way the console does.
 * Start wipes the saved values, stores the given ones and loads a scene. Each test then clicks,
 * presses keys or waits, and reads the result through active objects, PlayerPrefs and the SDK's
 * static delegates. All of this state is static and PlayerPrefs lives in a file, so tests run one
 * at a time and each begins with Start.
 */
using System;
using System.IO;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game through the example's scenes and calls, as the start does.
/// </summary>
public abstract class GameTest
{
    /// <summary>
    /// Tests that store this as CheckInDate mean "already checked in today".
    /// </summary>
    protected static readonly int Today = DateTime.Now.DayOfYear;

    /// <summary>
    /// Only the given saved values (none: a first run), then the scene loaded.
    /// </summary>
    protected static void Start(string scene, params (string key, int value)[] saved)
    {
        // DeleteAll rewrites PlayerPrefs.txt, so no value from an earlier test carries over.
        PlayerPrefs.DeleteAll();
        foreach ((string key, int value) in saved)
            PlayerPrefs.SetInt(key, value);
        Program.Load(scene);
    }

    protected static bool Shown(string name)
    {
        // Find matches only objects active in the hierarchy, so an object under a hidden parent
        // counts as not shown.
        return GameObject.Find(name) != null;
    }

    protected static string TextOf(string name)
    {
        // A hidden object makes Find return null, so this line throws and fails the test.
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    protected static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // Debug.Log writes to Console, so this captures log lines; the finally block restores the
        // real writer even if the action throws.
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}

public class MenuTests : GameTest
{
    [Fact]
    public void FirstRunSavesDefaultsAndHidesLifePrompt()
    {
        Start("OfflineMain");
        Assert.Equal(3, PlayerPrefs.GetInt("CountKaa"));
        Assert.Equal(Today, PlayerPrefs.GetInt("CheckInDate"));
        Assert.True(PlayerPrefs.HasKey("QuestionCrossed") && PlayerPrefs.HasKey("Score"));
        Assert.Equal("0%", TextOf("TxPercentage"));
        Assert.False(Shown("LifeNotify") || Shown("TapjoyRunner"));
    }

    [Fact]
    public void NoLivesShowsLifePromptAndTapjoyRunner()
    {
        // Four of the builder's 6 questions crossed is 0.666, which shows as 66%.
        Start("OfflineMain", ("CountKaa", 0), ("CheckInDate", Today), ("QuestionCrossed", 4));
        Assert.True(Shown("LifeNotify") && Shown("TapjoyRunner"));
        Assert.Equal("66%", TextOf("TxPercentage"));
    }

    [Fact]
    public void CheckInOnAnotherDayGivesThreeLives()
    {
        // Today % 365 + 1 is always a different day: 100 gives 101, 365 gives 1 and 366 gives 2.
        Start("OfflineMain", ("CountKaa", 0), ("CheckInDate", Today % 365 + 1));
        Assert.Equal(3, PlayerPrefs.GetInt("CountKaa"));
        Assert.False(Shown("LifeNotify") || Shown("TapjoyRunner"));
        Assert.Equal(Today, PlayerPrefs.GetInt("CheckInDate"));
    }

    [Fact]
    public void LifePromptCountsDownToMidnight()
    {
        Start("OfflineMain", ("CountKaa", 0), ("CheckInDate", Today));
        int[] left = Array.ConvertAll(TextOf("TimeforLife").Split(':'), int.Parse);
        // This is the number of seconds left until 23:59:59. At 18:00:00 it is 86399 - 64800 =
        // 21599, read back as 5, 59 and 59. The window allows for whole-second rounding and the
        // time since the text was set.
        double expected = 86399 - DateTime.Now.TimeOfDay.TotalSeconds;
        Assert.InRange(left[0] * 3600 + left[1] * 60 + left[2], expected - 5, expected + 1);
    }

    [Fact]
    public void LoadQuizNeedsALife()
    {
        Start("OfflineMain", ("CountKaa", 1), ("CheckInDate", Today));
        // The lives change after the menu has loaded, so this checks that the click reads the
        // count saved now.
        PlayerPrefs.SetInt("CountKaa", 0);
        // Click runs a frame after the handler, so any scene load the handler asked for is
        // finished before the assert.
        Program.Click("LoadQuiz");
        Assert.Equal("OfflineMain", SceneManager.LoadedScene);
        Assert.True(Shown("LifeNotify"));
        PlayerPrefs.SetInt("CountKaa", 1);
        Program.Click("LoadQuiz");
        Assert.Equal("QuizBoard", SceneManager.LoadedScene);
    }

    [Fact]
    public void LifeCheatGivesThreeLivesAndReloadsMenu()
    {
        Start("OfflineMain", ("CountKaa", 0), ("CheckInDate", Today));
        Program.Click("LifeCheat");
        Assert.Equal(3, PlayerPrefs.GetInt("CountKaa"));
        Assert.False(Shown("LifeNotify"));
    }

    [Fact]
    public void ResetDeletesSavedValuesAndMenuRebuildsDefaults()
    {
        Start("OfflineMain", ("CountKaa", 1), ("CheckInDate", Today), ("QuestionCrossed", 3), ("Score", 50));
        // After Reset, the reload itself rebuilds the defaults: 3 lives, a score of 0 and 0%.
        Program.Click("Reset");
        Assert.Equal(3, PlayerPrefs.GetInt("CountKaa"));
        Assert.Equal(0, PlayerPrefs.GetInt("Score"));
        Assert.Equal("0%", TextOf("TxPercentage"));
    }

    [Fact]
    public void EscapeQuits()
    {
        Start("OfflineMain");
        Program.Key(KeyCode.Escape);
        Assert.True(Application.HasQuit);
    }

    [Fact]
    public void LayerSortAndBackButtonReorderCanvases()
    {
        Start("OfflineMain");
        Canvas[] layers = GameObject.Find("CanvasSwitcher").GetComponent<CanvasSwitcher>().MenuLayers;
        // The canvases start at 1, 0, -1 from the builder. The array holds the same Canvas
        // objects, so it reflects each click without a new lookup.
        Program.Click("LayerSort", "2");
        Assert.Equal(new[] { 0, 1, 0 }, Array.ConvertAll(layers, layer => layer.sortingOrder));
        Program.Click("BackButtonOnClick");
        Assert.Equal(new[] { 1, 0, -1 }, Array.ConvertAll(layers, layer => layer.sortingOrder));
    }
}

public class QuizTests : GameTest
{
    static void StartQuiz(int lives, int progress)
    {
        // The quiz loads within the click's own frame.
        Start("OfflineMain", ("CountKaa", lives), ("CheckInDate", Today), ("QuestionCrossed", progress));
        Program.Click("LoadQuiz");
    }

    static Color ColorOf(string name)
    {
        return GameObject.Find(name).GetComponent<Image>().color;
    }

    static QuizBoardManager Board()
    {
        return GameObject.Find("QuizBoardManager").GetComponent<QuizBoardManager>();
    }

    static string[] LifeIcons()
    {
        return Array.ConvertAll(new[] { 1, 2, 3 }, number => GameObject.Find("LifeIcon" + number).GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void QuizStartsAtSavedProgressWithScoreAndLives()
    {
        Start("OfflineMain", ("CountKaa", 2), ("CheckInDate", Today), ("QuestionCrossed", 2), ("Score", 30));
        Program.Click("LoadQuiz");
        // Progress 2 shows the third question, and 2 lives show two full icons and one empty one.
        Assert.Equal(6, QuizBoardManager.Questions.Length);
        Assert.Equal("Which planet is known as the Red Planet?", TextOf("txQuestion"));
        Assert.Equal("Mars", TextOf("txOption1"));
        Assert.Equal("30", TextOf("txScore"));
        Assert.Equal(new[] { "LifeSprite", "LifeSprite", "NoLifeSprite" }, LifeIcons());
    }

    [Fact]
    public void RightAnswerScoresByTimeAndSaysCorrectASecondLater()
    {
        StartQuiz(3, 0);
        // Forty frames pass; the 16 points match the 20 - 4 seconds left of the builder's
        // TimeLimit.
        Program.Wait(4);
        Program.Click("AnswerButtonClicked", "AnswerB");
        Assert.Equal("16", TextOf("txScore"));
        Assert.Equal((Color)Board().colorGreen, ColorOf("BtOption2"));
        // The result arrives through a one-second Invoke that falls due ten frames after the
        // click's frame. Eight frames leave it two frames short, and two more reach it.
        Program.Wait(0.8f);
        Assert.False(Shown("PopUpCanvas"));
        Program.Wait(0.2f);
        Assert.Equal("Correct", TextOf("txResult"));
        Assert.Equal(1, PlayerPrefs.GetInt("QuestionCrossed"));
    }

    [Fact]
    public void WrongAnswerColoursBothButtonsAndCostsALife()
    {
        StartQuiz(3, 0);
        Program.Click("AnswerButtonClicked", "AnswerA");
        Assert.Equal((Color)Board().colorRed, ColorOf("BtOption1"));
        Assert.Equal((Color)Board().colorGreen, ColorOf("BtOption2"));
        Assert.False(GameObject.Find("BtOption3").GetComponent<Button>().interactable);
        Program.Wait(1);
        Assert.Equal("Wrong", TextOf("txResult"));
        Assert.Equal(2, PlayerPrefs.GetInt("CountKaa"));
        Assert.Equal("NoLifeSprite", LifeIcons()[2]);
    }

    [Fact]
    public void NoAnswerInTimeCostsALife()
    {
        StartQuiz(3, 0);
        // Five of the 20 seconds have passed: 15 are shown as left, and the bar's x scale is 5 /
        // 20 = 0.25, checked to two decimals.
        Program.Wait(5);
        Assert.Equal("15", TextOf("txTime"));
        Assert.Equal(0.25, GameObject.Find("HealthBar").GetComponent<RectTransform>().localScale.x, 2);
        // Sixteen more seconds take the total past the 20-second limit.
        Program.Wait(16);
        Assert.Equal("Time out", TextOf("txResult"));
        Assert.Equal(2, PlayerPrefs.GetInt("CountKaa"));
    }

    [Fact]
    public void NextQuestionAfterTheLastReturnsToMenuWithProgressReset()
    {
        // Progress 4 leaves the last two of the six questions; passing the last one returns to the
        // menu with progress back at 0%.
        StartQuiz(3, 4);
        Program.Click("AnswerButtonClicked", "AnswerB");
        Program.Wait(1);
        Program.Click("NextQuestion");
        Assert.Equal("How many sides does a hexagon have?", TextOf("txQuestion"));
        Program.Click("AnswerButtonClicked", "AnswerC");
        Program.Wait(1);
        Program.Click("NextQuestion");
        Assert.Equal("OfflineMain", SceneManager.LoadedScene);
        Assert.Equal("0%", TextOf("TxPercentage"));
    }

    [Fact]
    public void NextQuestionWithNoLivesReturnsToMenuPrompt()
    {
        // The wrong answer costs the only life, so NextQuestion leads to the menu's life prompt.
        StartQuiz(1, 0);
        Program.Click("AnswerButtonClicked", "AnswerA");
        Program.Wait(1);
        Program.Click("NextQuestion");
        Assert.Equal("OfflineMain", SceneManager.LoadedScene);
        Assert.True(Shown("LifeNotify"));
    }

    [Fact]
    public void LoadHomeEscapeAndBReturnToMenu()
    {
        foreach (Action back in new Action[] { () => Program.Click("LoadHome"), () => Program.Key(KeyCode.Escape), () => Program.Key(KeyCode.B) })
        {
            StartQuiz(3, 0);
            back();
            // Escape and B are read in Update during Key's frame, so the scene load they start
            // finishes in this one extra frame; Wait(0.1f) is exactly one frame.
            Program.Wait(0.1f);
            Assert.Equal("OfflineMain", SceneManager.LoadedScene);
        }
    }

    [Fact]
    public void InterstitialAdIsCachedThenShownTwoQuestionsLater()
    {
        StartQuiz(3, 0);
        // Answering the first question caches nothing; answering the second caches an ad, and
        // answering the fourth shows it.
        Assert.DoesNotContain("Interstitial", Logged(() => Program.Click("AnswerButtonClicked", "AnswerB")));
        StartQuiz(3, 1);
        // "cached" matches both possible log lines, so the check holds whether or not an ad was
        // already cached.
        Assert.Contains("cached", Logged(() => Program.Click("AnswerButtonClicked", "AnswerC")));
        Program.Wait(1);
        Program.Click("NextQuestion");
        Assert.DoesNotContain("Interstitial", Logged(() => Program.Click("AnswerButtonClicked", "AnswerA")));
        Program.Wait(1);
        Program.Click("NextQuestion");
        Assert.Contains("Interstitial ad shown", Logged(() => Program.Click("AnswerButtonClicked", "AnswerD")));
    }
}

public class TapjoyTests : GameTest
{
    [Fact]
    public void RewardedVideoGivesThreeLivesAndReloadsMenu()
    {
        Start("OfflineMain", ("CountKaa", 0), ("CheckInDate", Today));
        // With zero lives TapjoyRunner is active, so PlacementExample has been enabled and its
        // handlers can react.
        Program.Click("IniatePlacement");
        Assert.True(Shown("ButtonVideo"));
        Program.Click("ShowAd");
        Assert.Equal(3, PlayerPrefs.GetInt("CountKaa"));
        Assert.False(Shown("LifeNotify") || Shown("TapjoyRunner"));
        // The menu reload sends OnDisable to PlacementExample; null delegates show that it removed
        // every handler it added, so none reach later tests.
        Assert.Null(Tapjoy.OnVideoComplete);
        Assert.Null(TJPlacement.OnRequestSuccess);
    }

    [Fact]
    public void CallbacksSetOutputStatusAndCompleteRequests()
    {
        Start("OfflineMain", ("CountKaa", 0), ("CheckInDate", Today));
        PlacementExample example = GameObject.Find("TapjoyRunner").GetComponent<PlacementExample>();
        TJPlacement other = TJPlacement.CreatePlacement("Other");
        other.RequestContent();
        // Calling a delegate field directly throws when it is null, so this also shows the script
        // subscribed; RequestContent has already raised it once.
        TJPlacement.OnRequestSuccess(other);
        Assert.False(example.contentIsReadyForPlacement);
        Assert.Equal("No content available for Other", example.output);
        TJPlacement life = TJPlacement.CreatePlacement("One more life");
        life.RequestContent();
        // Both placements have content, but only "One more life" sets contentIsReadyForPlacement.
        TJPlacement.OnRequestSuccess(life);
        Assert.True(example.contentIsReadyForPlacement);
        Assert.Equal("Content available for One more life", example.output);
        TJPlacement.OnRequestFailure(life, "offline");
        Assert.Equal("Request for One more life has failed because: offline", example.output);
        TJPlacement.OnContentDismiss(life);
        Assert.False(example.contentIsReadyForPlacement);
        Assert.Equal("TJPlacement One more life has been dismissed", example.output);
        Tapjoy.OnEarnedCurrency("coins", 5);
        Assert.Equal("earned", example.Status.text);
        string log = Logged(() =>
        {
            TJPlacement.OnPurchaseRequest(life, new TJActionRequest(), "lives");
            TJPlacement.OnRewardRequest(life, new TJActionRequest(), "life", 3);
        });
        // Two completions mean two matches, so Split returns three pieces.
        Assert.Equal(3, log.Split("action request completed").Length);
    }
}
