/*
 * Reveals a string on the sibling UILabel a few characters at a time. SetWords stores the text and
 * the start time, and each Update shows the prefix whose length is speed times elapsed seconds.
 * Once that length passes the end, the Substring exception ends the reveal, shows the full text
 * and activates the tip object.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class CTypewriterEffect : MonoBehaviour
{
    public GameObject m_TipLab;

    private string m_Words;
    private UILabel m_Label;

    private float m_time;
    private bool is_Active;
    
    //字打印的速度
    public int m_charPerSecond = 0;

    private float m_LastTime = 0f;
    void Start()
    {

        m_Label = GetComponent<UILabel>();
    }

    void Update()
    {
        OnStartWrite();
    }
    private void OnStartWrite()
    {
        if (is_Active)
        {
            try
            {
                // The label uses the time measured on the previous frame. For example, at 10
                // characters per second and 0.35 s, 3 characters show.
                m_Label.text = m_Words.Substring(0, (int)(m_charPerSecond * m_time));
                m_time = Time.realtimeSinceStartup - m_LastTime;
            }
            catch (System.Exception)
            {
                OnFinish();
            }
        }
    }
    private void OnFinish()
    {
        is_Active = false;
        m_time = 0f;
        GetComponent<UILabel>().text = m_Words;
        m_TipLab.SetActive(true);
    }

    public void SetWords(string _words)
    {
        m_Words = _words;
        m_time = 0;
        m_LastTime = Time.realtimeSinceStartup;
        is_Active = true;
    }
}
