/*
 * Takes the text field's initial content, clears it, and types it back one character per step from
 * a coroutine. It plays the attached AudioSource for each non-space character unless muted or no
 * source is present.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class TypeWriter : MonoBehaviour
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
        // coroutine is never reset, so typing can start at most once per component and later calls
        // are ignored.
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
        yield return new WaitForSeconds(customDelay);

        // With delay 0.5 and span 0.2, an 8-character text shows its last character at 0.5 + 7 ×
        // 0.2 = 1.9 seconds.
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
