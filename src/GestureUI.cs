/*
 * Displays text with the Show animation, then clears it after five seconds.
 */
using UnityEngine.UI;
using UnityEngine;

public class GestureUI : MonoBehaviour
{
    [SerializeField]
    private Text m_Text;

    [SerializeField]
    private Animator Anim;
    [HideInInspector]
    public int ID;

    public void SetText(string text)
    {
        // Cancels a pending Hide so an earlier call cannot clear this new text before its own five
        // seconds.
        CancelInvoke("Hide");
        m_Text.text = string.Empty;
        Anim.SetBool("show", false);
        m_Text.text = text;
        Anim.SetBool("show", true);
        Anim.Play("Show",0,0);
        Invoke("Hide",5);
    }

    private void Hide()
    {
        m_Text.text = string.Empty;
        Anim.SetBool("show", false);
    }
}
