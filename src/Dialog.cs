/*
 * Shows a dialog as a scrolling three-line window over m_Sentences. Show fills the first three
 * lines and marks the game as in dialogue. Each ShowNextSentence greys the upper lines, scrolls up
 * one and appends the next sentence. Once all are shown, the dialog hides and either shows
 * m_NextDialog or ends dialogue mode. When the count of sentences shown so far equals a highlight
 * index, the InputManager targets the matching object.
 */
using UnityEngine;

public class Dialog : MonoBehaviour
{
  // Properties
  public string[] m_Sentences;
  protected TextMesh m_Text1;
  protected TextMesh m_Text2;
  protected TextMesh m_Text3;
  /// <summary>
  /// Index of the next sentence to append, which is also the count shown so far.
  /// </summary>
  protected int m_CurrentText;
  protected int m_TotalText;
  public Dialog m_NextDialog;

  public int m_HighlightSentence1 = -1;
  public int m_HighlightSentence2 = -1;

  public GameObject m_HighlightObject1;
  public GameObject m_HighlightObject2;

  // Use this for initialization
  private void Start()
  {
    // Hide dialogue
    Hide();
    // Check if no conflicts with highlights
    if(m_HighlightSentence1 < 4
      && m_HighlightSentence2 < 4
      && m_HighlightSentence1 > -1
      && m_HighlightSentence2 > -1)
      Debug.LogError("[Dialog] Both highlights are on the first three sentences");
  }

  // Hide the dialogue
  protected void Hide()
  {
    gameObject.SetActive(false);
  }

  // Show Dialogue
  public void Show()
  {
    gameObject.SetActive(true);
    InitializeDialog();
  }

  public bool IsActive()
  {
    return gameObject.activeSelf;
  }

  protected void InitializeDialog()
  {
    // Start triggering these texts
    gameObject.SetActive(true);
    m_TotalText = m_Sentences.Length;
    // Example: 5 sentences show indices 0 to 2 and set this to 3; with 2 sentences it is 2, and
    // the next ShowNextSentence closes the dialog.
    m_CurrentText = Mathf.Min(m_TotalText, 3);
    Debug.Log("Current text : " + m_CurrentText + " out of max : " + m_TotalText);
    InitializeTexts();
    // Set me as current dialog
    Singleton<GameManager>.Instance.SetDialog(this);
    SetInDialogue();

    if (m_CurrentText == m_HighlightSentence1)
      Singleton<InputManager>.Instance.Target(m_HighlightObject1.transform.position, true);
    else if (m_CurrentText == m_HighlightSentence2)
      Singleton<InputManager>.Instance.Target(m_HighlightObject2.transform.position, true);
  }

  private void InitializeTexts()
  {
    m_Text1 = transform.FindChild("Text/Text1").GetComponent<TextMesh>();
    m_Text2 = transform.FindChild("Text/Text2").GetComponent<TextMesh>();
    m_Text3 = transform.FindChild("Text/Text3").GetComponent<TextMesh>();
    // With fewer than three sentences, the unused lines keep whatever text they already had.
    if(m_TotalText > 0)
    {
      m_Text1.text = m_Sentences[0];
      if(m_TotalText > 1)
      {
        m_Text2.text = m_Sentences[1];
        if(m_TotalText > 2)
        {
          m_Text3.text = m_Sentences[2];
        }
      }
    }
  }

  // Update is called once per frame
  void LateUpdate()
  {
    Resize();
  }

  public void ShowNextSentence()
  {
    Debug.Log("ShowNextSentence");
    m_Text1.color = Color.grey;
    m_Text2.color = Color.grey;
    if(m_CurrentText < m_TotalText)
    {
      // Example with 5 sentences: the first call appends index 3 and sets the counter to 4, the
      // second appends index 4, and the third moves on through NextDialog.
      m_Text1.text = m_Text2.text;
      m_Text2.text = m_Text3.text;
      m_Text3.text = m_Sentences[m_CurrentText];
      ++m_CurrentText;
    }
    else
    {
      NextDialog();
      // A closed dialog highlights nothing more.
      return;
    }

    // A highlight index of -1 never matches, since the counter is never negative.
    if (m_CurrentText == m_HighlightSentence1)
      Singleton<InputManager>.Instance.Target(m_HighlightObject1.transform.position, false);
    else if (m_CurrentText == m_HighlightSentence2)
      Singleton<InputManager>.Instance.Target(m_HighlightObject2.transform.position, false);
  }

  private void NextDialog()
  {
    Debug.Log("Discarding");
    gameObject.SetActive(false);
    // The next dialog becomes GameManager's current one before its own Show runs.
    if(m_NextDialog)
    {
      Singleton<GameManager>.Instance.m_DialogCurrent = m_NextDialog;
      m_NextDialog.Show();
    }
    else
    {
      Singleton<GameManager>.Instance.InDialogue = false;
    }
  }

  private void SetInDialogue()
  {
    Singleton<GameManager>.Instance.InDialogue = true;
    Debug.Log("Setting dialog");
  }

  private void Resize()
  {
    float width = CameraManager.ConvertScreenWidthPercentageIntoScale(1);
    float height = CameraManager.ConvertScreenHeightPercentageIntoScale(1);

    // Following might not be valid if camera moves
    float cam_height = Camera.main.orthographicSize;
    float cam_width = Camera.main.aspect * cam_height;

    // resize to 10% screen and hide it on offcam at the bottom
    float unit = height * 0.1f;
    transform.localScale = new Vector3((unit * 2.0f), (unit * 2.0f), 1);

    // orthographicSize is half the view height, so with size 5 the dialog sits at camera y minus
    // 3.75, which is 1.25 above the bottom edge, and 6 units further along z.
    Vector3 hide_position = Camera.main.transform.position + new Vector3(0, -cam_height * 0.75f, 0);
    Vector3 front_offset = new Vector3(0, 0, 6);

    transform.position = hide_position + front_offset;
  }
}
