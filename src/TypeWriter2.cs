/*
 * Reveals the text field's starting content letter by letter. Awake stores and empties the text,
 * then a coroutine appends one character every span seconds after an initial delay, with a sound
 * for each character other than a space.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class TypeWriter2 : MonoBehaviour
{
    [SerializeField] private TMP_Text text;
    [SerializeField] private float span = 0.2f;
    [SerializeField] private float delay = 0.5f;
    [SerializeField] private bool playOnAwake = true;
    [SerializeField] private bool mute;

    private AudioSource aud;
    private string sentence;
    private Coroutine coroutine;

    private void Awake()
    {
        aud = GetComponent<AudioSource>();
        sentence = text.text;
        text.text = string.Empty;

        if (playOnAwake == true) StartTyping();
    }

    public void StartTyping(float customDelay, float customSpan)
    {
        // A started coroutine is kept in coroutine and never cleared, so only the first
        // StartTyping call has any effect.
        if (coroutine != null) return;
        coroutine = StartCoroutine(Typing(customDelay, customSpan));
    }

    public void StartTyping()
    {
        StartTyping(delay, span);
    }

    public void StartTyping(float customDelay)
    {
        StartTyping(customDelay, span);
    }

    IEnumerator Typing(float customDelay, float customSpan)
    {
        // Total run time is delay plus length × span: three characters at span 0.2 after a 0.5
        // delay take 1.1 seconds, the last wait included.
        yield return new WaitForSeconds(customDelay);

        for (int i = 0; i < sentence.Length; i++)
        {
            text.text += sentence[i];

            if (sentence[i] != ' ' && !mute && aud != null)
            {
                aud.Play();
            }

            yield return new WaitForSeconds(customSpan);
        }
    }
}
