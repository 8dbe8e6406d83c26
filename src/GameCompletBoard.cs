/*
 * Runs the completion screen. Start plays the clear jingle, stops play and locks movement, and
 * fills five labels from GameManager counters. _ResultMusic starts the result music and allows
 * leaving. Once it has run, a started input fades the music and loads the title scene.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using KanKikuchi.AudioManager;
using UnityEngine.InputSystem;

public class GameCompletBoard : MonoBehaviour
{
    public TextMeshProUGUI tmp1;
    public TextMeshProUGUI tmp2;
    public TextMeshProUGUI tmp3;
    public TextMeshProUGUI tmp4;
    public TextMeshProUGUI tmp5;

    public bool _gameExitOK;

    void Start()
    {
        BGMSwitcher.CrossFade("BGM/BGM99-JingleStageClear2");
        GameManager.instance._gameStart = false;
        GameManager.instance._playerMoveLock = true;
        // Stays false until _ResultMusic runs, so earlier exit presses are ignored.
        _gameExitOK = false;    
        
        tmp1.text = GameManager.instance._airShootDown.ToString();
        tmp2.text = GameManager.instance._itemMultiples.ToString();
        tmp3.text = GameManager.instance._experiencePoints.ToString();
        tmp4.text = GameManager.instance._hiscore10millionTime.ToString();
        tmp5.text = GameManager.instance._score.ToString();
    }

    public void _ResultMusic()
    {
        BGMManager.Instance.Play("BGM/BGMResult");
        _gameExitOK = true;
    }

    public void _SeceneExit(InputAction.CallbackContext context)
    {
        if(context.started && _gameExitOK)
        {
            BGMManager.Instance.FadeOut(3.0f);
            SceneManager.LoadScene("Scene_Title");
        }
    }
}
