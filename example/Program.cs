/*
 * Runs the game's two scenes for the console and for the tests. The static constructor registers
 * one builder per scene name. Load, Click, Key and Wait each end in SceneManager.RunFrame, so
 * every input is followed by Start, Update and any due Invokes. Describe reports the active
 * objects after each command. All of it works on the engine's static state, so only one scene
 * exists at a time.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part for the game: builds the two scenes with their inspector values, runs frames and
/// turns typed commands into button presses and keys. The tests make the same calls.
/// </summary>
public class Program
{
    /// <summary>
    /// Builders must be registered before the first frame runs, because Load looks the pending name
    /// up among these keys, and an unknown name makes First throw.
    /// </summary>
    static Program()
    {
        SceneManager.Builders["OfflineMain"] = BuildOfflineMain;
        SceneManager.Builders["QuizBoard"] = BuildQuizBoard;
    }

    public static void Main()
    {
        Load("OfflineMain");
        Console.WriteLine(Describe());
        string line;
        while (!Application.HasQuit && (line = Console.ReadLine()) != null)
        {
            // At most three words are taken, and the third keeps its spaces, so "click Method two
            // words" passes "two words" as one argument; a blank line is skipped without echo or
            // description.
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine("> " + line);
            // A missing word, an unknown key name or an unreadable number throws here; the message
            // is printed and the scene is described anyway.
            try
            {
                if (words[0] == "click")
                    Click(words[1], words.Length > 2 ? words[2] : null);
                else if (words[0] == "key")
                    Key(Enum.Parse<KeyCode>(words[1], true));
                else if (words[0] == "wait")
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                else
                    throw new ArgumentException("commands: click METHOD [ARG], key NAME, wait SECONDS");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            Console.WriteLine(Describe());
        }
    }

    public static void Load(string sceneName)
    {
        // The scene is built inside RunFrame, so when Load returns the new scene has had Awake,
        // OnEnable, Start and one Update.
        SceneManager.LoadScene(sceneName);
        SceneManager.RunFrame();
    }

    /// <summary>
    /// A button's On Click entry: the public method of the first active script that has it, with the
    /// argument turned into its parameter's type; then one frame.
    /// </summary>
    public static void Click(string method, string argument = null)
    {
        foreach (GameObject item in GameObject.SceneObjects.ToArray())
        {
            if (!item.activeInHierarchy)
                continue;
            foreach (MonoBehaviour script in item.GetComponents<MonoBehaviour>())
            {
                MethodInfo handler = script.GetType().GetMethod(method);
                if (handler == null)
                    continue;
                ParameterInfo[] parameters = handler.GetParameters();
                // Only the first parameter gets the argument, and a handler without parameters
                // ignores it; text such as "2" is converted with the invariant culture, and a
                // failed conversion throws before Invoke, so no frame runs.
                object[] arguments = parameters.Length == 0 ? null : new object[] { Convert.ChangeType(argument, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
                try
                {
                    handler.Invoke(script, arguments);
                }
                catch (TargetInvocationException e)
                {
                    // As in Send, the handler's own exception is logged and the frame still runs.
                    Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                }
                // This frame also completes any LoadScene the handler asked for, so the new scene
                // is in place when Click returns.
                SceneManager.RunFrame();
                return;
            }
        }
        throw new ArgumentException("No active script has " + method);
    }

    public static void Key(KeyCode key)
    {
        // GetKeyUp sees the key during this frame's Updates only, because RunFrame clears the
        // released keys at its end.
        Input.Release(key);
        SceneManager.RunFrame();
    }

    public static void Wait(float seconds)
    {
        // Each second is ten frames: Wait(4) runs 40 frames and Wait(0.8f) runs 8, while zero or
        // negative seconds run none.
        for (int frame = 0; frame < Math.Round(seconds * 10); frame++)
            SceneManager.RunFrame();
    }

    /// <summary>
    /// The scene's name, then each active object and what it shows.
    /// </summary>
    public static string Describe()
    {
        StringBuilder text = new StringBuilder(SceneManager.LoadedScene);
        // Only objects active in the hierarchy are listed, so Status, a child of the hidden
        // TapjoyRunner, is left out.
        foreach (GameObject item in GameObject.SceneObjects)
        {
            if (!item.activeInHierarchy)
                continue;
            text.Append("\n  " + item.name);
            Text label = item.GetComponent<Text>();
            if (label != null)
                text.Append(" \"" + label.text + "\"");
            Image image = item.GetComponent<Image>();
            if (image != null)
                text.Append(" " + image.color + (image.sprite != null ? " " + image.sprite.name : ""));
            Button button = item.GetComponent<Button>();
            if (button != null)
                text.Append(button.interactable ? " interactable" : " not interactable");
            RectTransform rect = item.GetComponent<RectTransform>();
            if (rect != null)
                text.Append(" scale x " + rect.localScale.x.ToString("0.00", CultureInfo.InvariantCulture));
            Canvas canvas = item.GetComponent<Canvas>();
            if (canvas != null)
                text.Append(" order " + canvas.sortingOrder);
        }
        return text.ToString();
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return new GameObject(name, parent).AddComponent<T>();
    }

    static void BuildOfflineMain()
    {
        Loader loader = Add<Loader>("Loader");
        loader.NumberOfQuestions = 6;
        loader.delay = 0.5f;
        loader.TxPercentage = Add<Text>("TxPercentage");
        loader.LifeNotify = new GameObject("LifeNotify");
        loader.TimeforLife = Add<Text>("TimeforLife", loader.LifeNotify);
        loader.TapjoyRunner = new GameObject("TapjoyRunner");
        PlacementExample placement = loader.TapjoyRunner.AddComponent<PlacementExample>();
        placement.Status = Add<Text>("Status", loader.TapjoyRunner);
        placement.ButtonVideo = new GameObject("ButtonVideo", loader.TapjoyRunner);
        placement.ButtonVideo.SetActive(false);
        // SetActive only sets the flag while a scene is being built, so PlacementExample gets no
        // Awake here; Load then enables only the scripts on active objects.
        loader.TapjoyRunner.SetActive(false);
        CanvasSwitcher switcher = Add<CanvasSwitcher>("CanvasSwitcher");
        string[] canvases = { "MainCanvas", "LevelCanvas", "SettingsCanvas" };
        switcher.MenuLayers = new Canvas[canvases.Length];
        for (int index = 0; index < canvases.Length; index++)
        {
            switcher.MenuLayers[index] = Add<Canvas>(canvases[index]);
            // This gives MainCanvas 1, LevelCanvas 0 and SettingsCanvas -1.
            switcher.MenuLayers[index].sortingOrder = 1 - index;
        }
    }

    static void BuildQuizBoard()
    {
        // QuestionLoader comes first because Load enables scripts in list order, so its Awake
        // fills QuizBoardManager.Questions before QuizBoardManager's Awake and before every Start.
        Add<QuestionLoader>("QuestionLoader");
        QuizBoardManager board = Add<QuizBoardManager>("QuizBoardManager");
        board.TimeLimit = 20;
        board.delay = 0.5f;
        board.colorGreen = new Color32(0, 200, 0, 255);
        board.colorRed = new Color32(220, 0, 0, 255);
        board.LifeSprite = new Sprite { name = "LifeSprite" };
        board.NoLifeSprite = new Sprite { name = "NoLifeSprite" };
        board.LifeIcons = new Image[] { Add<Image>("LifeIcon1"), Add<Image>("LifeIcon2"), Add<Image>("LifeIcon3") };
        foreach (string name in new string[] { "txQuestion", "txOption1", "txOption2", "txOption3", "txOption4", "txTime", "txScore" })
            Add<Text>(name);
        Add<RectTransform>("HealthBar");
        for (int number = 1; number <= 4; number++)
            Add<Button>("BtOption" + number).gameObject.AddComponent<Image>();
        board.PopUpCanvas = new GameObject("PopUpCanvas");
        Add<Text>("txResult", board.PopUpCanvas);
    }
}
