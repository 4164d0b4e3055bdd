/*
 * Runs a pre-game age check as a state machine driven from Update. It shows a warning sheet, then
 * an age-group pick, then a quiz drawn from 50 localized questions, and ends either in a return to
 * the main menu or in the start of a new game. The age-group and option handlers set m_AgeVerState
 * and reveal a right or wrong stamp. Update ignores other input while the stamp shows for two
 * seconds, then shows any queued sheet text; clicks and ended touches go to AdvanceText, which
 * moves the state on. While the quit confirmation box is open, Update does nothing else.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MelraNo.Localization;

// <summary>
//  Handles the age check shown before a new game is started
// </summary>
public class AgeVerification : MonoBehaviour
{
    /// <summary>
    /// Kept in its scene state by Start; while it is active, the first click or ended touch hides
    /// it and opens the age query panel.
    /// </summary>
    public GameObject m_SGWarning;
    public GameObject m_AgeQueryPanel;
    /// <summary>
    /// One toggle per age group; a press after a pick was already made is reset to toggle state 0
    /// and ignored.
    /// </summary>
    public UIStateToggleBtn m_AgeGroup1;
    public UIStateToggleBtn m_AgeGroup2;
    public UIStateToggleBtn m_AgeGroup3;
    public UIStateToggleBtn m_AgeGroup4;
    public UIStateToggleBtn m_AgeGroup5;
    public UIStateToggleBtn m_AgeGroup6;
    /// <summary>
    /// The text sheet; its active flag gates quiz progress in Update and AdvanceText.
    /// </summary>
    public GameObject m_TextDisplay;
    public SpriteText m_TextDisplayText;
    public SpriteText m_TextDisplayTitle;
    public AudioSource m_SFXPaper;
    /// <summary>
    /// While IsShowing, Update counts m_StampTimer up to m_StampTime and handles no other input.
    /// </summary>
    public UIBistateInteractivePanel m_StampsPanel;
    public GameObject m_StampRight;
    public GameObject m_StampWrong;
    public AudioSource m_SFXStampWrong;
    public AudioSource m_SFXStampRight;

    public GameObject m_QuestionPanel;
    public SpriteText m_Question;
    public UIStateToggleBtn m_OptionA;
    public UIStateToggleBtn m_OptionB;
    public UIStateToggleBtn m_OptionC;
    public UIStateToggleBtn m_OptionD;

    /// <summary>
    /// Seconds a stamp stays revealed before it is dismissed.
    /// </summary>
    private const float m_StampTime = 2f;
    private float m_StampTimer = 0f;
    /// <summary>
    /// Size of the localized question table; question numbers run from 1 to 50.
    /// </summary>
    private const int m_TotalQuestions = 50;
    /// <summary>
    /// Success comes at m_QuestionsAsked - 1 correct answers, which is 4.
    /// </summary>
    private const int m_QuestionsAsked = 5;

    /// <summary>
    /// Shuffled order of question numbers 1 to 50, filled by StartQuestions and read in order by
    /// ShowQuestion.
    /// </summary>
    private int[] m_QuestionNumbers = new int[m_TotalQuestions];
    /// <summary>
    /// Index into m_QuestionNumbers of the question on screen; -1 means none has been shown yet,
    /// which also tells ShowQuestion to open the question panel.
    /// </summary>
    private int m_QuestionCount = -1;
    ConfirmationBox m_ConfirmationBox;
    enum eConfirmationState { None, ConfirmRestart, ConfirmQuit };
    eConfirmationState m_ConfirmationState;
    /// <summary>
    /// Starts at SGWarning (0), the field default.
    /// </summary>
    enum eAgeVerState { SGWarning = 0, AgeQuery, StartQuestions, ShowQuestion, Questioning, Failed, Succeeded, TriggeredCheat, Cheating, LoadNewGame, Done }
    eAgeVerState m_AgeVerState;
    /// <summary>
    /// Count of correct answers so far, not the index of an answer.
    /// </summary>
    int m_correctAnswer;
    /// <summary>
    /// Letters of the correct option or options; each option handler tests Contains with its own
    /// lowercase letter, so more than one option can score as right.
    /// </summary>
    string m_Answer;
    int m_WrongCount = 0;
    /// <summary>
    /// Set by the first age-group or option pick and cleared only by ShowQuestion, so later presses
    /// before the next question are undone and ignored.
    /// </summary>
    bool m_Answered = false;

    void Awake()
    {
        FontManager.m_instance.setChildren(gameObject);
    }

    // use this for initialization
    void Start()
    {
        // The shared box opened by ConfirmQuit and polled in Update.
        m_ConfirmationBox = GameManager.GetInstance().GetConfirmationBox();
        m_ConfirmationState = eConfirmationState.None;
        m_correctAnswer = 0;
        // Only the age panel, question panel and text sheet are hidden here.
        m_AgeQueryPanel.SetActive(false);
        m_QuestionPanel.SetActive(false);
        m_TextDisplay.SetActive(false);
        GameManager.GetInstance().SetSceneState(eSceneState.TransitionIn);
        GameManager.GetInstance().HidePointer(false);
    }

    public void ConfirmQuit()
    {
        // Values are localization ids; button 1 is the response Update treats as confirming the
        // quit.
        m_ConfirmationBox.SetQuestionText("<stringid:1,37>");
        m_ConfirmationBox.SetButton1Text("<stringid:1,24>");
        m_ConfirmationBox.SetButton2Text("<stringid:1,25>");
        m_ConfirmationBox.Show();
        // Switches Update from running the age check to polling the box.
        m_ConfirmationState = eConfirmationState.ConfirmQuit;
    }

    void OnDestroy()
    {
        GameManager.GetInstance().SavePreferences();
    }

    // Update is called once per frame
    void Update()
    {
        // While the quit box is open, a response above 0 closes it, and only response 1 loads the
        // main menu.
        if (m_ConfirmationState == eConfirmationState.ConfirmQuit)
        {
            if (m_ConfirmationBox.GetResponse() > 0)
            {
                if (m_ConfirmationBox.GetResponse() == 1)
                {
                    GameManager.GetInstance().LoadScene("MainMenu");
                }

                // Resetting the response keeps a stale answer from closing the next box at once.
                m_ConfirmationBox.ResetResponse();
                m_ConfirmationState = eConfirmationState.None;
            }
        }
        else
        {
            // Escape is checked before the Done test, so quitting stays open after the check has
            // finished.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ConfirmQuit();
            }

            if (m_AgeVerState == eAgeVerState.Done)
                return;

            // Stamp phase: after m_StampTime (2 s) the stamp is dismissed, and text queued with
            // delayShow, such as the wrong-answer sheet, appears.
            if (m_StampsPanel.IsShowing)
            {
                if (m_StampTimer < m_StampTime)
                {
                    m_StampTimer += Time.deltaTime;
                }
                else
                {                
                    m_StampsPanel.Dismiss();

                    if (m_TextDisplayText.text != string.Empty)
                    {
                        m_TextDisplay.SetActive(true);
                        m_SFXPaper.Play();
                    }
                }
                return;
            }
            else
            {
                if (GameManager.GetInstance().ForTouchInput())
                {
                    // After the three-finger gesture this waits for every finger to lift before
                    // moving to Cheating; this branch skips the ended-touch handling, so lifting
                    // those fingers does not dismiss the message.
                    if (m_AgeVerState == eAgeVerState.TriggeredCheat)
                    {
                        if (Input.touchCount == 0)
                            m_AgeVerState = eAgeVerState.Cheating;

                    }
                    else if (m_AgeVerState == eAgeVerState.Questioning && Input.touchCount == 3)
                    {
                        // The gesture uses two squares whose side is half the screen height.
                        // Example: on a 1920x1080 screen the side is 540 px, so a touch is
                        // top-right when x > 1380 and y > 540, and bottom-left when x < 540 and y
                        // < 540.
                        float threeButtonSize = Screen.height * 0.5f;

                        Vector2 topRight = new Vector2(Screen.width - threeButtonSize, Screen.height - threeButtonSize);
                        Vector2 bottomLeft = new Vector2(threeButtonSize, threeButtonSize);

                        int topRight2 = 0, bottomLeft2 = 0;

                        for (int i = 0; i < 3; ++i )
                        {
                            Touch touch = Input.GetTouch(i);
                            if (touch.position.x > topRight.x && touch.position.y > topRight.y)
                            {
                                ++topRight2;
                            }
                            else if (touch.position.x < bottomLeft.x && touch.position.y < bottomLeft.y)
                            {
                                ++bottomLeft2;
                            }
                        }

                        // Exactly one finger top-right and two bottom-left, while a question is
                        // up, shows the bypass message.
                        if (topRight2 == 1 && bottomLeft2 == 2)
                        {
                            SetTextDisplay("<stringid:45,341>");
                            m_AgeVerState = eAgeVerState.TriggeredCheat;
                        }
                    }
                    else
                    {
                        // Each touch that ended or was cancelled this frame calls AdvanceText
                        // once.
                        if (Input.touchCount > 0)
                        {
                            Touch[] touches = Input.touches;
                            foreach (Touch touch in touches)
                            {
                                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                                {
                                    AdvanceText();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Keyboard form of the bypass: holding left Ctrl, left Alt and X during a
                    // question goes straight to Cheating, since there are no fingers to wait for.
                    if (m_AgeVerState == eAgeVerState.Questioning && Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.X))
                    {
                        SetTextDisplay("<stringid:45,341>");
                        m_AgeVerState = eAgeVerState.Cheating;
                    }
                    else
                    {
                        // Releasing either the left or the right mouse button advances.
                        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
                        {
                            AdvanceText();
                        }
                    }
                }
            }

            // After a correct answer no text is queued, so once the right stamp clears the sheet
            // is inactive and the next question appears without a click. After a wrong answer the
            // sheet shows instead, and the next question waits for AdvanceText.
            if (m_AgeVerState == eAgeVerState.ShowQuestion && m_correctAnswer < m_QuestionsAsked - 1 && !m_TextDisplay.activeSelf)
            {
                ShowQuestion();
            }
            else if (m_AgeVerState == eAgeVerState.Succeeded && !m_TextDisplay.activeSelf)
            {
                m_QuestionPanel.SetActive(false);
                SetTextDisplay("<stringid:45,340>", "<stringid:45,339>");
                m_AgeVerState = eAgeVerState.LoadNewGame;
            }
        }
    }

    /// <summary>
    /// Handles each click or ended touch; it acts only when the warning or text sheet is up, and
    /// the step it takes depends on m_AgeVerState.
    /// </summary>
    private void AdvanceText()
    {
        if (m_SGWarning.activeSelf)
        {
            m_SGWarning.SetActive(false);
            m_AgeQueryPanel.SetActive(true);
            m_AgeVerState = eAgeVerState.AgeQuery;
            m_SFXPaper.Play();
        }
        else if (m_TextDisplay.activeSelf)
        {
            // Failed comes from age groups 1 and 6 and leads back to the main menu.
            if (m_AgeVerState == eAgeVerState.Failed)
            {
                GameManager.GetInstance().LoadScene("MainMenu");
                m_AgeVerState = eAgeVerState.Done;
            }
            else if (m_AgeVerState == eAgeVerState.LoadNewGame)
            {
                m_QuestionPanel.SetActive(false);
                GameManager.GetInstance().StartNewGame();
                m_AgeVerState = eAgeVerState.Done;
            }
            else
            {
                // The sheet is cleared before the next step, so that step can queue its own text.
                DismissTextDisplay();

                if (m_AgeVerState == eAgeVerState.StartQuestions)
                {
                    StartQuestions();
                }
                else if (m_AgeVerState == eAgeVerState.ShowQuestion && m_QuestionCount < m_QuestionNumbers.Length - 1)
                {
                    ShowQuestion();
                }
                else if (m_AgeVerState == eAgeVerState.Cheating)
                {
                    // The bypass ends on a sheet in the LoadNewGame state, so the next click
                    // starts a new game.
                    SetTextDisplay("<stringid:45,342>", "<stringid:45,346>");
                    m_AgeVerState = eAgeVerState.LoadNewGame;
                }
            }
        }
    }

    /// <summary>
    /// Clearing the text matters, because Update shows the sheet again after a stamp only when its
    /// text is non-empty.
    /// </summary>
    void DismissTextDisplay()
    {
        m_TextDisplay.SetActive(false);
        m_TextDisplayText.Text = string.Empty;
        m_TextDisplayTitle.Text = string.Empty;
    }

    /// <summary>
    /// With delayShow the text is only stored, and the Update stamp phase shows it once the stamp
    /// is dismissed.
    /// </summary>
    void SetTextDisplay(string text, string title = "", bool delayShow = false)
    {
        m_TextDisplayText.Text = text;
        m_TextDisplayTitle.Text = title;

        if (!delayShow)
        {
            m_TextDisplay.SetActive(true);
            m_SFXPaper.Play();
        }
    }

    /// <summary>
    /// Groups 1 and 6 fail with a wrong stamp; groups 2 to 5 go on to the quiz with a right stamp.
    /// </summary>
    void AgeGroup1()
    {
        SetAgeVerState(eAgeVerState.Failed, m_AgeGroup1, "<stringid:45,325>", "<stringid:45,345>");
    }

    void AgeGroup2()
    {
        SetAgeVerState(eAgeVerState.StartQuestions, m_AgeGroup2, "<stringid:45,326>", "<stringid:45,344>");
    }

    void AgeGroup3()
    {
        SetAgeVerState(eAgeVerState.StartQuestions, m_AgeGroup3, "<stringid:45,327>", "<stringid:45,344>");
    }

    void AgeGroup4()
    {
        SetAgeVerState(eAgeVerState.StartQuestions, m_AgeGroup4, "<stringid:45,328>", "<stringid:45,344>");
    }

    void AgeGroup5()
    {
        SetAgeVerState(eAgeVerState.StartQuestions, m_AgeGroup5, "<stringid:45,329>", "<stringid:45,344>");
    }

    void AgeGroup6()
    {
        SetAgeVerState(eAgeVerState.Failed, m_AgeGroup6, "<stringid:45,330>", "<stringid:45,345>");
    }

    /// <summary>
    /// Reached when the age-pass sheet is clicked; it shuffles the questions and shows an intro
    /// sheet whose click brings up the first question.
    /// </summary>
    void StartQuestions()
    {
        m_AgeQueryPanel.SetActive(false);

        // Generate our question numbers.
        for (int j = 0; j < m_TotalQuestions; j++)
        {
            // Random.Range with int bounds excludes the maximum, so this yields 1 to 50.
            int randomQuestion = UnityEngine.Random.Range(0, m_TotalQuestions) + 1;

            if (j == 0)
            {
                m_QuestionNumbers[j] = randomQuestion;
            }
            else
            {
                bool hasNumber = false;

                // A number already drawn makes j step back so the slot is drawn again, leaving
                // each of 1 to 50 in the array exactly once.
                for (int k = j - 1; k >= 0; --k)
                {
                    if (m_QuestionNumbers[k] == randomQuestion)
                    {
                        hasNumber = true;
                        break;
                    }
                }

                if (hasNumber == false)
                {
                    m_QuestionNumbers[j] = randomQuestion;
                }
                else
                {
                    j--;
                }
            }
        }

        SetTextDisplay("<stringid:45,331>", "<stringid:45,344>");
        m_AgeVerState = eAgeVerState.ShowQuestion;
    }

    void PickOptionA()
    {
        Answered(m_Answer.Contains("a"), m_OptionA);
    }

    void PickOptionB()
    {
        Answered(m_Answer.Contains("b"), m_OptionB);
    }

    void PickOptionC()
    {
        Answered(m_Answer.Contains("c"), m_OptionC);
    }

    void PickOptionD()
    {
        Answered(m_Answer.Contains("d"), m_OptionD);
    }

    /// <summary>
    /// Only the first pick for a question is scored; a repeated pick resets the pressed toggle and
    /// returns.
    /// </summary>
    void Answered(bool correct, UIStateToggleBtn option)
    {
        if (m_Answered)
        {
            option.SetToggleState(0);
            return;
        }

        m_Answered = true;

        if (correct)
        {
            ShowStampRight();
            ++m_correctAnswer;
            // Four correct answers pass, and m_WrongCount is never checked against any limit.
            if (m_correctAnswer == m_QuestionsAsked - 1)
            {
                m_AgeVerState = eAgeVerState.Succeeded;
            }
            else
            {
                m_AgeVerState = eAgeVerState.ShowQuestion;
            }
        }
        else
        {          
            m_WrongCount++;
            // The wrong-answer sheet joins two localized strings with a blank line and is queued
            // with delayShow, so it appears only after the wrong stamp clears. The state stays
            // ShowQuestion, so the click that dismisses it brings the next question.
            string text = LocalizationManager.GetString(45, 333)+"\n\n"+LocalizationManager.GetString(45, 334);
            m_AgeVerState = eAgeVerState.ShowQuestion;
            SetTextDisplay(text, "<stringid:45,347>", true);            
            ShowStampWrong();
        }
    }

    /// <summary>
    /// Loads the next queued question, its four options and its answer from localization table 45.
    /// </summary>
    void ShowQuestion()
    {
        // Re-arms answering and clears every option toggle for the new question.
        m_Answered = false;
        m_OptionA.SetToggleState(0);
        m_OptionB.SetToggleState(0);
        m_OptionC.SetToggleState(0);
        m_OptionD.SetToggleState(0);

        // Only the first question opens the panel.
        if (m_QuestionCount == -1)
        {
            m_QuestionPanel.SetActive(true);
        }

        m_SFXPaper.Play();

        m_QuestionCount++;

        // m_QuestionCount starts at -1, so the first call reads entry 0. Past the last entry
        // the question number reads as 0.
        int currentQuestion = m_QuestionCount < m_TotalQuestions ? m_QuestionNumbers[m_QuestionCount] : 0;

        // An entry outside 1 to 50, or the end of the queue, sends the queue back to its first entry.
        if (currentQuestion < 1 || currentQuestion > m_TotalQuestions)
        {
            m_QuestionCount = 0;
            currentQuestion = m_QuestionNumbers[m_QuestionCount];
        }

        // Each question uses six consecutive string ids, starting at 3: the question, options A to
        // D, then the answer letters. Example: question 2 gives index 9, so the question is id 9,
        // the options are ids 10 to 13 and the answer is id 14; question 50 uses ids 297 to 302.
        int januaryNumber = 3;
        int index = januaryNumber + (currentQuestion - 1)*6;

        m_Question.Text = "<stringid:45," + index + ">";
        string option = LocalizationManager.LocalizeString("<stringid:45," + (++index) + ">");
        // The first three characters of each localized option are dropped, and a space is put in
        // front.
        m_OptionA.Text = " " + option.Remove(0, 3);
        option = LocalizationManager.LocalizeString("<stringid:45," + (++index) + ">");
        m_OptionB.Text = " " + option.Remove(0, 3);
        option = LocalizationManager.LocalizeString("<stringid:45," + (++index) + ">");
        m_OptionC.Text = " " + option.Remove(0, 3);
        option = LocalizationManager.LocalizeString("<stringid:45," + (++index) + ">");
        m_OptionD.Text = " " + option.Remove(0, 3);
        m_Answer = LocalizationManager.GetString(45, ++index);
        // Questioning is the only state in which Update checks the bypass gestures.
        m_AgeVerState = eAgeVerState.Questioning;

        // The question number is passed to GameManager only while its stored value is below 50.
        if (GameManager.GetInstance().GetLastAgeQuestionNum() < m_TotalQuestions)
        {
            GameManager.GetInstance().SetLastAgeQuestionNum(currentQuestion, true);
        }
    }

    /// <summary>
    /// Hides the sheet and shows only the right stamp, then resets the timer that the Update stamp
    /// phase counts; the sound starts half a second after the reveal.
    /// </summary>
    void ShowStampRight()
    {
        m_TextDisplay.SetActive(false);
        m_StampRight.SetActive(true);
        m_StampWrong.SetActive(false);
        m_StampsPanel.Reveal();
        m_SFXStampRight.PlayDelayed(0.5f);
        m_StampTimer = 0f;
    }

    /// <summary>
    /// Works like ShowStampRight, but for the wrong stamp.
    /// </summary>
    void ShowStampWrong()
    {
        m_TextDisplay.SetActive(false);
        m_StampWrong.SetActive(true);
        m_StampRight.SetActive(false);
        m_StampsPanel.Reveal();
        m_SFXStampWrong.PlayDelayed(0.5f);
        m_StampTimer = 0f;
    }

    /// <summary>
    /// With a button, the m_Answered guard lets only the first age pick count. The text is stored
    /// without being shown: the stamp from the switch plays first, and Update shows the sheet when
    /// the stamp clears.
    /// </summary>
    void SetAgeVerState(eAgeVerState avs, UIStateToggleBtn button = null, string textDisplayText = "", string textDisplayTitle = "")
    {
        if (button != null)
        {
            if (m_Answered)
            {
                button.SetToggleState(0);
                return;
            }
            m_Answered = true;
        }

        m_AgeVerState = avs;
        m_TextDisplayText.Text = textDisplayText;
        m_TextDisplayTitle.Text = textDisplayTitle;

        // Only Failed and StartQuestions reveal a stamp; any other state just sets the text.
        switch (m_AgeVerState)
        {
            case eAgeVerState.Failed:
                {
                    ShowStampWrong();
                }
                break;
            case eAgeVerState.StartQuestions:
                {
                    ShowStampRight();
                }
                break;
        }
    }
}
