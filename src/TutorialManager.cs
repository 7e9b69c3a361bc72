/*
 * Drives a single animated pop-up through a small state machine. SetupPopUp picks the text and
 * slide positions for a Type and starts ShowPopUp, and each Update call advances the current state
 * by the frame time. Because this is a plain class, not a MonoBehaviour, its owner must call Init
 * once and then Update every frame. All animation states share m_LerpTimer; each state runs it
 * from 0 up to 1 or 2, and Mathf.Min clamps it so exact comparisons with 1 and 2 can end a phase.
 * While Showing is true, clicks hide the pop-up, advance the congratulations text or quit,
 * depending on the Type.
 */
using System;
using UnityEngine;

public class TutorialManager
{
    public enum Type
    {
        WorldDiscovered,
        Paused,
        Quit,
        FinishedLevels,
        ReachBest
    }
    /// <summary>
    /// Idle leaves the pop-up as it is; the other states are animations that return to Idle when
    /// they finish.
    /// </summary>
    public enum State
    {
        Idle,
        ShowPopUp,
        HidePopUp,
        SwitchText
    }

    private static TutorialManager s_Instance;

    private GameObject m_PopUp;
    private tk2dTextMesh m_PopUpText;
    /// <summary>
    /// Progress of the current animation: 0 to 1 for the first phase, then above 1 up to 2 for the
    /// second.
    /// </summary>
    private float m_LerpTimer;

    public State CurrentState;
    private Vector3 m_PopUpStartPos;
    private Vector3 m_PopUpTargetPos;
    private Vector3 m_StartScale;
    private Vector3 m_TargetScale;

    private string[] m_CongratulationsText;
    private float m_LerpSpeed;

    private Type m_CurrentType;
    /// <summary>
    /// Index into m_CongratulationsText for FinishedLevels; it is reset to 0 only when a hide
    /// finishes.
    /// </summary>
    private int m_TutorialIterator;

    /// <summary>
    /// Set to true once the show animation ends and to false on the first hide frame; it gates
    /// CheckInput.
    /// </summary>
    public bool Showing;

    /// <summary>
    /// Created on first access. Init must still be called before SetupPopUp, which writes to the
    /// text mesh.
    /// </summary>
    public static TutorialManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new TutorialManager();
            }
            return s_Instance;
        }
    }

    public void Init()
    {
        // Needs a PopUp prefab at Prefabs/PopUp under a Resources folder, with a tk2dTextMesh
        // among its children.
        m_PopUp = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/PopUp"));
        m_PopUpText = m_PopUp.GetComponentInChildren<tk2dTextMesh>();
        m_PopUp.SetActive(false);

        m_PopUpStartPos = new Vector3(20.0f, 1.0f, -8.0f);
        m_PopUpTargetPos = new Vector3(0.0f, 1.0f, -8.0f);
        m_StartScale = Vector3.zero;
        m_TargetScale = new Vector3(6.0f, 5.0f, 1.0f);
        m_LerpSpeed = 1.0f;
        
        m_CongratulationsText = new string[4];
        m_CongratulationsText[0] = "\n\nEASY TIGER!!\n";
        m_CongratulationsText[1] = "\nYou Finished\n\nAll The Levels!";
        m_CongratulationsText[2] = "\nNext Checkpoint\n\nAt 150...";
        m_CongratulationsText[3] = "\n\nGOOD LUCK!";
    }

    public void Update()
    {
        // Input is read before the state steps, so a click can change CurrentState within the same
        // frame.
        if (Showing)
        {
            CheckInput();
        }
        switch (CurrentState)
        {
            case State.Idle:
                break;
            case State.ShowPopUp:
                ShowPopuP();
                break;
            case State.HidePopUp:
                HidePopuP();
                break;
            case State.SwitchText:
                SwitchText();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The text argument is used only for Quit. Resetting m_LerpTimer to 0 makes ShowPopuP activate
    /// the pop-up and move it to the start position on its first frame.
    /// </summary>
    public void SetupPopUp(Type type, string text, float speed)
    {
        m_CurrentType = type;
        m_LerpTimer = 0.0f;
        m_LerpSpeed = speed;
        switch (type)
        {
            case Type.WorldDiscovered:
                m_PopUpStartPos = new Vector3(20.0f, 1.0f, -8.0f);
                m_PopUpTargetPos = new Vector3(0.0f, 1.0f, -8.0f);
                m_PopUpText.text = "\nNEW WORLD\n\nDISCOVERED!";
                m_PopUpText.Commit();
                if (TigerManager.Instance.CurrentWorld == 19)
                {
                    m_PopUpText.text = "\nFINAL WORLD\n\nDISCOVERED!!";
                    m_PopUpText.Commit();
                }
                break;
            case Type.Paused:
                m_PopUpStartPos = new Vector3(30.0f, 1.0f, -8.0f);
                m_PopUpTargetPos = new Vector3(0.0f, 1.0f, -8.0f);
                m_PopUpText.text = "PAUSED\n\nEnter Fullscreen\nTo Resume";
                m_PopUpText.Commit();
                break;
            case Type.Quit:
                m_PopUpStartPos = new Vector3(-10.0f, 0.0f, 0.0f);
                m_PopUpTargetPos = new Vector3(-21.0f, 1.0f, -8.0f);
                m_PopUpText.text = text;
                m_PopUpText.Commit();
                break;
            case Type.FinishedLevels:
                m_PopUpStartPos = new Vector3(20.0f, 1.0f, -8.0f);
                m_PopUpTargetPos = new Vector3(0.0f, 1.0f, -8.0f);
                m_PopUpText.text = m_CongratulationsText[0];
                m_PopUpText.Commit();
                break;
            case Type.ReachBest:
                m_PopUpStartPos = new Vector3(-10.0f, 0.0f, 0.0f);
                m_PopUpTargetPos = new Vector3(-21.0f, 1.0f, -8.0f);
                m_PopUpText.text = "\nDiscover in main mode!";
                m_PopUpText.Commit();
                break;
            default:
                break;
        }
        CurrentState = State.ShowPopUp;
    }

    private void ShowPopuP()
    {
        if (m_LerpTimer == 0.0f)
        {
            m_PopUp.SetActive(true);
            m_PopUp.transform.position = m_PopUpStartPos;
        }
        if (m_LerpTimer < 1.0f)
        {
            // At speed 1 this phase takes 0.4 seconds; Mathf.Min makes the timer land on exactly
            // 1.
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_LerpSpeed * 2.5f);
            m_PopUp.transform.position = Vector3.Lerp(m_PopUpStartPos, m_PopUpTargetPos, m_LerpTimer);
            m_PopUp.transform.localScale = Vector3.Lerp(m_StartScale, new Vector3(1.5f, 4.0f, 0.0f), m_LerpTimer);
        }
        if (m_LerpTimer == 1.0f)
        {
            // At exactly 1, neither the < 1 branch nor the > 1 branch would run and the animation
            // would stall, so the timer is nudged past 1.
            m_LerpTimer = 1.01f;
        }
        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * m_LerpSpeed * 4.5f);
            // The second phase grows the scale from (1.5, 4, 1) to m_TargetScale. At speed 1 it
            // lasts about 0.22 seconds.
            m_PopUp.transform.localScale = Vector3.Lerp(new Vector3(1.5f, 4.0f, 1.0f), m_TargetScale, m_LerpTimer - 1);
        }
        if (m_LerpTimer == 2.0f)
        {
            Showing = true;
            CurrentState = State.Idle;
        }
    }

    private void HidePopuP()
    {
        // Callers set m_LerpTimer to 0 before entering this state, so input stops on the first
        // hide frame.
        if (m_LerpTimer == 0.0f)
        {
            Showing = false;
        }
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_LerpSpeed * 2.0f);
            m_PopUp.transform.position = Vector3.Lerp(m_PopUpTargetPos, m_PopUpStartPos, m_LerpTimer);
            // The scale uses twice the progress, and Vector3.Lerp clamps it, so the pop-up reaches
            // zero size halfway through the slide.
            m_PopUp.transform.localScale = Vector3.Lerp(m_TargetScale, m_StartScale, m_LerpTimer * 2.0f);
        }
        if (m_LerpTimer == 1.0f)
        {
            // The timer is left at 1 here; the next SetupPopUp resets it.
            m_TutorialIterator = 0;
            m_PopUp.transform.localScale = m_StartScale;
            m_PopUp.SetActive(false);
            CurrentState = State.Idle;
        }
    }

    private void SwitchText()
    {
        // The pop-up shrinks to zero by timer 0.5, swaps its text at 1, regrows to full size by
        // 1.5 and goes Idle at 2. Showing stays true throughout, so clicks are still read.
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_LerpSpeed * 2.0f);
            m_PopUp.transform.localScale = Vector3.Lerp(m_TargetScale, m_StartScale, m_LerpTimer * 2.0f);
        }
        if (m_LerpTimer == 1.0f)
        {
            m_LerpTimer = 1.01f;
            if (m_CurrentType == Type.FinishedLevels)
            {
                // CheckInput already advanced the index before this state began.
                m_PopUpText.text = m_CongratulationsText[m_TutorialIterator];
            }
        }
        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * m_LerpSpeed * 1.5f);
            m_PopUp.transform.localScale = Vector3.Lerp(m_StartScale, m_TargetScale, (m_LerpTimer - 1.0f) * 2.0f);
        }
        if (m_LerpTimer == 2.0f)
        {
            m_LerpTimer = 0.0f;
            CurrentState = State.Idle;
        }
    }

    private void CheckInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Only a collider within 100 units whose name contains PopUp counts as a click on the
            // pop-up.
            if (Physics.Raycast(ray, out hit, 100.0f) && hit.collider.name.Contains("PopUp"))
            {
                switch (m_CurrentType)
                {
                    case Type.WorldDiscovered:
                    case Type.ReachBest:
                        m_LerpTimer = 0.0f;
                        CurrentState = State.HidePopUp;
                        break;
                    case Type.Quit:
                        Application.Quit();
                        break;
                    case Type.FinishedLevels:
                        m_TutorialIterator++;
                        // There are four texts. Clicks one to three show texts 1 to 3, and the
                        // fourth click hides the pop-up.
                        if (m_TutorialIterator == m_CongratulationsText.Length)
                        {
                            m_LerpTimer = 0.0f;
                            CurrentState = State.HidePopUp;
                        }
                        else
                        {
                            m_LerpTimer = 0.0f;
                            CurrentState = State.SwitchText;
                        }
                        break;
                }
            }
            else if (Showing)
            {
                // A click that misses the pop-up dismisses WorldDiscovered, Quit and ReachBest.
                // Paused and FinishedLevels stay up.
                switch (m_CurrentType)
                {
                    case Type.WorldDiscovered:
                    case Type.Quit:
                    case Type.ReachBest:
                        m_LerpTimer = 0.0f;
                        CurrentState = State.HidePopUp;
                        break;
                }
            }
        }
    }
}
