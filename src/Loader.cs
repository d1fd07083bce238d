/*
 * Sets up the main menu from PlayerPrefs. Start seeds the lives, score and progress keys and shows
 * quiz progress as a percentage. It refills three lives once the stored day of year changes, and
 * shows the out-of-lives panel only when no lives remain on the same day. Update handles Escape
 * and counts down to midnight while that panel is visible. LoadQuiz opens the quiz only when lives
 * remain.
 */
using UnityEngine;
using System; // For DateTime
using UnityEngine.SceneManagement;
using TapjoyUnity;
using UnityEngine.UI;


public class Loader : MonoBehaviour {

	void Start () 
	{
        // Integer percentage: 7 crossed of 20 questions gives 700 / 20 = "35%". NumberOfQuestions
        // must be nonzero.
        TxPercentage.text = (((PlayerPrefs.GetInt("QuestionCrossed")*100)/NumberOfQuestions)).ToString() + "%";
        if (!(PlayerPrefs.HasKey("CountKaa")))
        {
			Debug.Log("Life adde to 3 : stage 1");
            PlayerPrefs.SetInt("CountKaa", 3);
			// Stores the day of the year only, so the daily refill below also fires when the year
			// changes on a different day number.
			PlayerPrefs.SetInt("CheckInDate",DateTime.Now.DayOfYear);
        }
        else
            {
                Debug.Log("Key already exist");
            }
        // This runs before the daily refill further down, so on a new day with zero lives this
        // test fails and the next block hides the panel.
        if (PlayerPrefs.GetInt("CountKaa") <= 0 && PlayerPrefs.GetInt("CheckInDate") == DateTime.Now.DayOfYear)
			{
            Debug.Log(PlayerPrefs.GetInt("CountKaa") + "is so active");
            LifeNotify.SetActive(true);

            TapjoyRunner.SetActive(true);
            }
        // This is the exact complement of the condition above, so exactly one of the two blocks
        // runs.
        if (PlayerPrefs.GetInt("CountKaa") > 0 || PlayerPrefs.GetInt("CheckInDate") != DateTime.Now.DayOfYear)

        {

            LifeNotify.SetActive(false);
            TapjoyRunner.SetActive(false);
        }
        if (!(PlayerPrefs.HasKey("QuestionCrossed")))
            {
            PlayerPrefs.SetInt("QuestionCrossed", 0);
            }
        if (!(PlayerPrefs.HasKey("Score")))
            {
            PlayerPrefs.SetInt("Score", 0);
            }
		if (PlayerPrefs.GetInt("CheckInDate")!=DateTime.Now.DayOfYear)
			{
			PlayerPrefs.SetInt("CountKaa",3);
			Debug.Log("Life adde to 3 : stage 2");
			PlayerPrefs.SetInt("CheckInDate",DateTime.Now.DayOfYear);
		}
	}
    public GameObject TapjoyRunner;
    public int NumberOfQuestions;
    public Text TxPercentage;

    public Text TimeforLife;
    public GameObject LifeNotify;

    private bool one_click = false;
    private float timer_for_double_click;

    public float delay;


    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
            Debug.Log("Application Exiting");
        }

        // A second Escape within delay seconds of the first quits. The check below clears the
        // pending press once delay has passed.
        if (Input.GetKeyUp(KeyCode.Escape))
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
        if (LifeNotify.activeSelf)
        {
            // Time left until midnight, without zero padding. At 22:15:40 it shows 1:44:19.
            int hours = (23 - DateTime.Now.Hour);
            int minutes = (59 - DateTime.Now.Minute);
            int seconds = (59 - DateTime.Now.Second);
            TimeforLife.text = hours + ":" + minutes + ":" + seconds;
        }

    }
        
        public void LoadQuiz()
    {
        if ((PlayerPrefs.GetInt("CountKaa") <= 0))
            {



            LifeNotify.SetActive(true);
            }

        if ((PlayerPrefs.GetInt("CountKaa") > 0))
            {
            LifeNotify.SetActive(false);


            SceneManager.LoadScene("QuizBoard");
            }
    }
        public void LifeCheat()
    {
        PlayerPrefs.SetInt("CountKaa", 3);
        SceneManager.LoadScene("OfflineMain");

    }

    /// <summary>
    /// Deletes every PlayerPrefs key, so after the reload Start seeds three lives, a zero score and
    /// zero progress again.
    /// </summary>
    public void Reset()
        {
            PlayerPrefs.DeleteAll();
        SceneManager.LoadScene("OfflineMain");

        }
    }
