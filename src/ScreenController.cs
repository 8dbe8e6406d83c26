/*
 * Sets the window resolution once at start from the monitor resolution and the base size given by
 * _gameWindowWidthg and _gameWindowHeight, keeping the current fullscreen mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class ScreenController : MonoBehaviour
{
    private bool _previousEnableFullScreen;

    //ゲームの解像度
    [Header("ゲーム画面の標準解像度")]
    [SerializeField] private int _gameWindowWidthg = 960;//ゲームの横による画像の幅
    [SerializeField] private int _gameWindowHeight = 960;//ゲームの縦による画像の高さ

    //ゲーム起動開始
    void Start()
    {
        SetWindowSize();
    }

    //フルスクリーン状態を保存する
    public void SaveFullScreenState()
    {
        // Stores 1 for fullscreen and 0 for windowed under the FullScreen key.
        PlayerPrefs.SetInt("FullScreen", Screen.fullScreen ? 1 : 0);
    }
    //ゲーム解像度の調整設定手段
    void SetWindowSize(int width, int height, bool fullscreen)
    {
        Screen.SetResolution(width, height, fullscreen);
    }
    //ゲームアプリケーションのウインドウの大きさと解像度をUnityEditorから調整する機能
    void SetWindowSize()
    {
        Resolution rsl = Screen.currentResolution;
        int width = rsl.width;
        int height = rsl.height;

        //ゲームの標準解像度が狭い時の解像度のスケーリングの設定
        if (width < _gameWindowWidthg || height < _gameWindowHeight)
        {
            // Example with the 960 by 960 defaults: a monitor narrower or shorter than 960 gets
            // 480 by 480, one at least 7680 wide and 2160 high gets 1920 by 1920, and anything
            // else gets 960 by 960.
            SetWindowSize(_gameWindowWidthg / 2, _gameWindowHeight / 2, Screen.fullScreen);
        }
        //ゲームの４Ｋ20％の対策
        else if(width >= 7680 && height >= 2160)
        {
            SetWindowSize(_gameWindowWidthg * 1 * 2, _gameWindowHeight * 1 * 2, Screen.fullScreen);
        }
        else
        {
            SetWindowSize(_gameWindowWidthg * 1, _gameWindowHeight * 1, Screen.fullScreen);
        }
    }
    void _ResolusionChangeSwitch()
    {
        // Digit1 selects half the base size and Digit2 the full base size; each call only reacts
        // to a key pressed in the current frame.
        if(Keyboard.current[Key.Digit1].wasPressedThisFrame)
        {
            SetWindowSize(_gameWindowWidthg / 2, _gameWindowHeight / 2, Screen.fullScreen);
        }
        else if (Keyboard.current[Key.Digit2].wasPressedThisFrame)
        {
            SetWindowSize(_gameWindowWidthg * 1, _gameWindowHeight * 1, Screen.fullScreen);
        }
    }
}
