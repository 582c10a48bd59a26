/*
 * Fills in the localized prologue title and text, then fades three images as the player scrolls.
 * Update recomputes the alphas only when the scroll bar value changes, and each later image starts
 * at a higher scroll position. Close plays the click sound, reports a first-time event and hides
 * the object.
 */
using UnityEngine;

public class Prologue : MonoBehaviour
{
    [SerializeField] UISprite[] m_img;
    [SerializeField] UIScrollBar m_scrollBar;
    [SerializeField] UILabel m_titleLabel;
    [SerializeField] UILabel m_textLabel;

    float m_value;
    bool m_load;

    void Start()
    {
        m_titleLabel.text = LocalTable.text("PROLOGUE_TITLE");
            
        string text = LocalTable.text("PROLOGUE_TEXT");
        // Turns literal backslash-n sequences from the table into real line breaks.
        text = text.Replace("\\n", "\n");
        m_textLabel.text = text;
        m_load = true;
    }

    void Update()
    {
        if(!m_load)
        {
            return;
        }
        // At 0.22 the first image's alpha is 254/255 and the second starts at 0. At 0.41 the
        // second reaches 254/255 and the third starts at 0. Below its start an image gets a
        // negative alpha.
        if(m_value != m_scrollBar.value)
        {
            m_value = m_scrollBar.value;
            int clp1 = (int)(m_value * 1159);
            int clp2 = (int)((m_value - 0.22) * 1342);
            int clp3 = (int)((m_value - 0.41) * 940);

            m_img[0].alpha = clp1 /255f;
            m_img[1].alpha = clp2 / 255f;
            m_img[2].alpha = clp3 / 255f;
        }
    }


    public void Close()
    {
        SoundManager.PlayButtonClickSound();
        Singleton<IGAWorksManager>.instance.FirstTimeExperience("Prologue_End");
        if (gameObject.activeSelf)
        {
            NGUITools.SetActive(gameObject, false);
        }
    }
}
