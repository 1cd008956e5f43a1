/*
 * Steps through a fixed list of strings shown in a TextMeshPro label. Left and Right move the
 * index, with optional wrap-around. The public current index is what SettingsGetter reads as the
 * chosen option.
 */
using TMPro;
using Unity.VisualScripting;
using UnityEngine;

public class Scroller : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI textObj;
    [SerializeField]
    private string[] texts;
    public int current = 0;
    public bool loop;
    [SerializeField]
    private AudioSource sound;

    void Start()
    {
        textObj.text = texts[current];
    }
    public void Left()
    {
        sound.Play();
        // At the first entry without loop, the index stays at 0 and the same text is shown again.
        if (current == 0)
        {
            if (loop)
            {
                current = texts.Length - 1;
            }
        }
        else
        {
            current = current-1;
        }
        textObj.text = texts[current];
    }

    public void Right()
    {
        sound.Play();
        // E.g. with 3 texts and loop on, Right from index 2 goes to 0; with loop off it stays at
        // 2.
        if (current == texts.Length-1)
        {
            if (loop)
            {
                current = 0;
            }
        }
        else
        {
            current = current+1;
        }
        textObj.text = texts[current];
    }

    public void SetScroller(int setTo)
    {
        // Values at or above the text count are ignored, leaving the current text unchanged.
        if (setTo >= texts.Length)
        {
            return;
        }
        current = setTo;
        textObj.text = texts[current];
    }
}
