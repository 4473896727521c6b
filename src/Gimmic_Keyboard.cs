/*
 * Checks typed text against a list of accepted answers. TextInput stores the text with trailing
 * newlines, half-width spaces and full-width spaces trimmed. TextCheck fires clear on the first
 * exact match, or otherwise fires faild and restores the label to init_text.
 */
using UnityEngine;
using UnityEngine.Events;
// キーボード入力のギミック 
public class Gimmic_Keyboard : MonoBehaviour {
    public UILabel input_label;
    private string input_text;
    public string init_text;
    public string[] answer_text;
    [SerializeField]
    private UnityEvent clear;
    [SerializeField]
    private UnityEvent faild;
    /// <summary>入力表示などを初期状態に戻す </summary>
    public void InitInput()
    {
        input_label.text = string.Empty;
    }
    public void TextInput(string text)
    {
        if(text != null)
        {
            input_text = text.TrimEnd('\n',' ','　') ;
        }
    }
    public void TextCheck()
    {
        if(input_text != null)
        {
            input_text = input_text.TrimEnd('\n', ' ', '　');
        }
        for(int i = 0; i < answer_text.Length; i++)
        {
            // If clear is unset, a matching answer still falls through to the failure path.
            if (input_text == answer_text[i] && clear != null)
            {
                clear.Invoke();
                return;
            }
        }
        if(faild != null)
        {
            faild.Invoke();
            // The label is reset only when a failure event is assigned.
            input_label.text = init_text;
        }
    }
}
