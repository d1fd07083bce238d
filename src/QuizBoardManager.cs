/*
 * Runs the quiz scene. Questions from the static Questions array appear one at a time with a
 * countdown, a timer bar, four answer buttons, scoring and lives kept in CountKaa. NextQuestion
 * fills the UI and restarts the clock; a click or a timeout pauses it. PopUpResult then charges a
 * life for a wrong or late answer and saves progress in QuestionCrossed, from which the next visit
 * resumes. Score, lives and progress live in PlayerPrefs, so Loader reads the same values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



/// <summary>
/// Inspector-editable question with four answers. The correct answer is an enum numbered 1 to 4,
/// matching the BtOption1 to BtOption4 name suffixes.
/// </summary>
[System.Serializable]



public class QuestionTemplate
{

    public string Question;
    public string AnswerA;
    public string AnswerB;
    public string AnswerC;
    public string AnswerD;
    public enum CorrectOne { AnswerA = 1, AnswerB = 2, AnswerC = 3, AnswerD = 4 };
    public CorrectOne ChooseAnswer;

};
/// <summary>
/// XML-mapped question made of an id attribute plus the elements Question, Answer1 to Answer4 and
/// CorrectAnswer. CorrectAnswer stays text and is compared directly with the string an answer
/// button passes, so it must read "AnswerA" to "AnswerD" exactly.
/// </summary>
public class Item
{


    [System.Xml.Serialization.XmlAttribute("id")]
    public int id;

    [System.Xml.Serialization.XmlElement("Question")]
    public string Question;

    [System.Xml.Serialization.XmlElement("Answer1")]
    public string AnswerA;

    [System.Xml.Serialization.XmlElement("Answer2")]
    public string AnswerB;

    [System.Xml.Serialization.XmlElement("Answer3")]
    public string AnswerC;

    [System.Xml.Serialization.XmlElement("Answer4")]
    public string AnswerD;

    [System.Xml.Serialization.XmlElement("CorrectAnswer")]
    public string ChooseAnswer;


}



public class QuizBoardManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it must be filled before this scene's Start, which reads it through NextQuestion.
    /// </summary>
    public static Item[] Questions;
    public Color32 colorGreen;
    public Color32 colorRed;
    public Sprite LifeSprite;
    public Sprite NoLifeSprite;

    private bool one_click = false;
    private float timer_for_double_click;

    public float delay;
    public Image[] LifeIcons;

    Text txQuestion;
    Text txOption1;
    Text txOption2;
    Text txOption3;
    Text txOption4;
    Text txHint;
    Text txTime;
    public int elapsedSeconds;
    public int questionStartSecond;
    public float questionStartTime;

    bool TimeOver;

    int LifeCountVariable;
    /// <summary>
    /// Always one past the index of the question on screen: NextQuestion shows Questions[QSerial]
    /// and then increments it, so answer checks read Questions[QSerial - 1]. It starts from the
    /// saved QuestionCrossed so that a quiz resumes where it stopped.
    /// </summary>
    int QSerial;
    bool isAnswerRight;
    int QuestionCrossed;

    Button BtOption1;
    Button BtOption2;
    Button BtOption3;
    Button BtOption4;

    public int TimeLimit;

    public GameObject PopUpCanvas;


    public int CorrectAnswer;

    bool GameStatePaused;
    float scale;

    RectTransform HealthBar;

    private static QuizBoardManager mInstance = null;
    public static QuizBoardManager pInstance
    {
        get
        {
            return mInstance;
        }
    }

    void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }
    }
    void Start()
    {



        if (!(PlayerPrefs.HasKey("CountKaa")))
            PlayerPrefs.SetInt("CountKaa", 3);

        LifeCountVariable = PlayerPrefs.GetInt("CountKaa");

        // Finds UI elements by exact GameObject name. GameObject.Find skips inactive objects, so
        // these must be active here, and NextQuestion below needs them.
        txQuestion = GameObject.Find("txQuestion").GetComponent<Text>();
        txOption1 = GameObject.Find("txOption1").GetComponent<Text>();
        txOption2 = GameObject.Find("txOption2").GetComponent<Text>();
        txOption3 = GameObject.Find("txOption3").GetComponent<Text>();
        txOption4 = GameObject.Find("txOption4").GetComponent<Text>();
        txTime = GameObject.Find("txTime").GetComponent<Text>();
        HealthBar = GameObject.Find("HealthBar").GetComponent<RectTransform>();


        BtOption1 = GameObject.Find("BtOption1").GetComponent<Button>();
        BtOption2 = GameObject.Find("BtOption2").GetComponent<Button>();
        BtOption3 = GameObject.Find("BtOption3").GetComponent<Button>();
        BtOption4 = GameObject.Find("BtOption4").GetComponent<Button>();


        GameObject.Find("txScore").GetComponent<Text>().text = PlayerPrefs.GetInt("Score").ToString();
        QSerial = PlayerPrefs.GetInt("QuestionCrossed");
        QuestionCrossed = PlayerPrefs.GetInt("QuestionCrossed");


        NextQuestion();
        HeartIconChanger();


    }
    void Update()
    {
        // Escape or B loads the main scene at once. The double-press block below tracks the same
        // key release.
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.B))
        {
            SceneManager.LoadScene("offlineMain");
        }

		if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.B))
        {
            if (one_click == false)

            {
                one_click = true;
                timer_for_double_click = Time.time;
            }
            else
            {
                one_click = false;
                Application.Quit();
                Debug.Log("Application Exiting");
            }
        }
        if (one_click == true && (Time.time - timer_for_double_click > delay))
        {
            one_click = false;
        }
        if (GameStatePaused == false)
        {
            Timer();
        }
        // While paused, questionStartSecond and questionStartTime keep tracking the clock, so when
        // play resumes the elapsed time restarts at zero.
        if (GameStatePaused == true)
        {
            questionStartSecond = (int)Time.timeSinceLevelLoad;
            questionStartTime = Time.timeSinceLevelLoad;
        }
    }
    /// <summary>
    /// Maps "AnswerA" to "AnswerD" onto 1 to 4 for building "BtOption" names; any other text gives
    /// 1.
    /// </summary>
    public int AnswerSerial(string text)
    {
        if (text == "AnswerA")
            return 1;

        else if (text == "AnswerB")
            return 2;

        else if (text == "AnswerC")
            return 3;

        else if (text == "AnswerD")
            return 4;

        return 1;
    }
    /// <summary>
    /// Paints the clicked button red and then the right one green. When both are the same button
    /// the green overwrites the red, so a correct pick shows only green.
    /// </summary>
    void AnswerColorChanger(string Clicked)
    {
        string ChosenButton = "BtOption" + AnswerSerial(Clicked);
        GameObject.Find(ChosenButton).GetComponent<Image>().color = colorRed;

        string RightButton = "BtOption" + AnswerSerial(Questions[QSerial - 1].ChooseAnswer.ToString());
        GameObject.Find(RightButton).GetComponent<Image>().color = colorGreen;


    }
    /// <summary>
    /// A right answer costs nothing; a timeout or a wrong answer costs one life, saved at once.
    /// QuestionCrossed rises in all three cases, so that question is not asked again on resume.
    /// </summary>
    void PopUpResult()
    {
        PopUpCanvas.SetActive(true);
        if (isAnswerRight)
        {
            GameObject.Find("txResult").GetComponent<Text>().text = "Correct";
        }
        else if (TimeOver)
        {
            GameObject.Find("txResult").GetComponent<Text>().text = "Time out";
            LifeCountVariable--;
            saveitinPrefs();
            TimeOver = false;

        }
        else
        {
            GameObject.Find("txResult").GetComponent<Text>().text = "Wrong";

            LifeCountVariable--;
            saveitinPrefs();
        }
        HeartIconChanger();
        QuestionCrossed++;
        PlayerPrefs.SetInt("QuestionCrossed", QuestionCrossed);
        Debug.Log("QuestionCrossed" + QuestionCrossed);
    }
    public void AnswerButtonClicked(string AnsNum)
    {
        BtOption1.interactable = false;
        BtOption2.interactable = false;
        BtOption3.interactable = false;
        BtOption4.interactable = false;
        GameStatePaused = true;

        AnswerColorChanger(AnsNum);
        if (Questions.Length >= QSerial)
        {

            if (Questions[QSerial - 1].ChooseAnswer.ToString() == AnsNum)
            {
                isAnswerRight = true;

                // Faster answers score more: answering after 6 seconds adds 20 - 6 = 14, and past
                // 20 seconds the value is negative.
                int Points = 20 - elapsedSeconds;
                PlayerPrefs.SetInt("Score", Points + PlayerPrefs.GetInt("Score"));
                Debug.Log(PlayerPrefs.GetInt("Score"));
                GameObject.Find("txScore").GetComponent<Text>().text = PlayerPrefs.GetInt("Score").ToString();
            }
            else
            {
                isAnswerRight = false;
            }
        }
        // Delayed one second so the red and green colours stay visible before the popup covers
        // them.
        Invoke("PopUpResult", 1f);
        // QuestionCrossed is read before the delayed PopUpResult increments it. For example, 4
        // caches an interstitial ad, 6 shows one, and 0 does neither.
        if (PlayerPrefs.GetInt("QuestionCrossed") % 3 == 1)
        {
            Debug.Log("33333333333");
            InterstitialAdDemo.cacheAdClicked();
        }

        if (PlayerPrefs.GetInt("QuestionCrossed") % 3 == 0)
        {
            if (PlayerPrefs.GetInt("QuestionCrossed") != 0)
            {
                Debug.Log("33333333333");
                InterstitialAdDemo.showAdClicked();
            }

        }


    }

    void Timer()
    {
        // Whole seconds since the question started; questionStartSecond is the level time frozen
        // while paused.
        elapsedSeconds = ((int)Time.timeSinceLevelLoad - questionStartSecond);
        // Past TimeLimit, setting GameStatePaused stops Update from calling Timer again, so
        // PopUpResult runs once per timeout.
        if (elapsedSeconds <= TimeLimit)
        {
            txTime.text = (TimeLimit - elapsedSeconds).ToString();
        }
        else if (elapsedSeconds > TimeLimit)
        {
            TimeOver = true;
            isAnswerRight = false;
            GameStatePaused = true;
            PopUpResult();
        }
        // Fraction of the limit used so far, for the bar: with TimeLimit 20 and 5 seconds elapsed
        // the x scale is 0.25, reaching 1 at the limit.
        float elapsedTime = (Time.timeSinceLevelLoad - questionStartTime);
        scale = elapsedTime / TimeLimit;
        HealthBar.localScale = new Vector3(scale, HealthBar.localScale.y, HealthBar.localScale.z);

    }
    public void NextQuestion()
    {

        // After the last question, progress resets to 0 so the next quiz starts from the first
        // question. The write still happens because LoadScene completes on a later frame.
        if (Questions.Length <= QSerial)
        {
            SceneManager.LoadScene("offlineMain");
            PlayerPrefs.SetInt("QuestionCrossed", 0);
        }
        else if (PlayerPrefs.GetInt("CountKaa") > 0)
        {
            // Lives remain, so the buttons are re-enabled and whitened, the next question is
            // shown, and the bar and seconds are reset. Clearing GameStatePaused restarts Timer
            // from the questionStartSecond that Update kept current while paused.
            BtOption1.interactable = true;
            BtOption2.interactable = true;
            BtOption3.interactable = true;
            BtOption4.interactable = true;
            GameObject.Find("BtOption1").GetComponent<Image>().color = Color.white;
            GameObject.Find("BtOption2").GetComponent<Image>().color = Color.white;
            GameObject.Find("BtOption3").GetComponent<Image>().color = Color.white;
            GameObject.Find("BtOption4").GetComponent<Image>().color = Color.white;
            txQuestion.text = Questions[QSerial].Question;
            txOption1.text = Questions[QSerial].AnswerA;
            txOption2.text = Questions[QSerial].AnswerB;
            txOption3.text = Questions[QSerial].AnswerC;
            txOption4.text = Questions[QSerial].AnswerD;
            QSerial++;
            HealthBar.localScale = new Vector3(0, HealthBar.localScale.y, HealthBar.localScale.z);
            scale = 0;

            elapsedSeconds = 0;
            PopUpCanvas.SetActive(false);
            GameStatePaused = false;
        }
        else
            SceneManager.LoadScene("offlineMain");


    }

    /// <summary>
    /// Copies the in-memory life count to CountKaa, which HeartIconChanger and NextQuestion read
    /// back.
    /// </summary>
    public void saveitinPrefs()
    {
        PlayerPrefs.SetInt("CountKaa", LifeCountVariable);

    }

    /// <summary>
    /// Needs at least three LifeIcons. For a count of 0, or anything outside 1 to 3, the icons are
    /// left as they were.
    /// </summary>
    public void HeartIconChanger()
    {
        if (PlayerPrefs.GetInt("CountKaa") == 3)
        {
            LifeIcons[2].sprite = LifeSprite;
            LifeIcons[1].sprite = LifeSprite;
            LifeIcons[0].sprite = LifeSprite;
        }
        else if (PlayerPrefs.GetInt("CountKaa") == 2)
        {

            LifeIcons[2].sprite = NoLifeSprite;
            LifeIcons[1].sprite = LifeSprite;
            LifeIcons[0].sprite = LifeSprite;
        }
        else if (PlayerPrefs.GetInt("CountKaa") == 1)

        {
            LifeIcons[2].sprite = NoLifeSprite;
            LifeIcons[1].sprite = NoLifeSprite;
            LifeIcons[0].sprite = LifeSprite;
        }
    }

    public void LoadHome()
    {
        SceneManager.LoadScene("offlineMain");
    }





}
