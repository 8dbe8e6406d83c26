/*
 * Keeps a sliding window of the last ten direction and button presses received through Input
 * System callbacks and compares it with a fixed ten-entry sequence. On a match, checked only while
 * the hidden character is still locked in GameManager, it sets commandDetected, unlocks the
 * character and plays a sound effect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using KanKikuchi.AudioManager;

public class KonamiCommandChecker : MonoBehaviour
{
    //隠しコマンドが検出されたかどうか
    public bool commandDetected = false;
    //コマンドの配列
    private List<string> commandBuffer = new List<string>();
    //死ぬほどコンパイルエラーしまくったコマンドコントローラーの配列
    private string[] konamiCommand = { "Up", "Up", "Down", "Down", "Left", "Right", "Left", "Right", "B", "A" };
    //入力の検知
    private PlayerInput playerInput;

    
    void Start()
    {
        //PlayerInputを取得する
        playerInput = GetComponent<PlayerInput>();
    }

    //以下コマンド判定コード
    public void OnUp(InputAction.CallbackContext context)
    {
        // Only the started phase counts, so each press adds one entry; the performed and canceled
        // callbacks for the same press are ignored.
        if (context.started)
        {
            AddCommand("Up");
        }
    }

    public void OnDown(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            AddCommand("Down");
        }
    }

    public void OnLeft(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            AddCommand("Left");
        }
    }

    public void OnRight(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            AddCommand("Right");
        }
    }

    public void OnB(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            AddCommand("B");
        }
    }

    public void OnA(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            AddCommand("A");
        }
    }

    //入力されたコマンドを配列に追加する
    private void AddCommand(string command)
    {
        //コマンド を配列に追加
        commandBuffer.Add(command);

        //コマンドの配列が最大数以上の時
        if (commandBuffer.Count > konamiCommand.Length)
        {
            //一番古いコマンドを削除する
            commandBuffer.RemoveAt(0);
        }

        //コナミコマンドを判定する
        CheckKonamiCommand();
    }

    //コナミコマンドの判定のスクリプト
    private void CheckKonamiCommand()
    {
        // Once commandDetected is set or the character is already unlocked, later presses are
        // still buffered but never checked.
        if (!commandDetected && GameManager.instance._secretChara == false)
        {
            //コマンドの数が足りない時
            if (commandBuffer.Count < konamiCommand.Length)
            {
                return;
            }

            // The buffer holds at most ten entries, oldest first, so comparing index by index
            // tests whether the last ten presses equal the sequence in order; a stray press made
            // before the sequence has already dropped off the front.
            bool isCommandMatch = true;
            for (int i = 0; i < konamiCommand.Length; i++)
            {
                //コマンド配列のindexの中身が、指定されたコマンドと違っているなら
                if (commandBuffer[i] != konamiCommand[i])
                {
                    Debug.Log($"{commandBuffer[i]}おかしい");
                    isCommandMatch = false;
                    break;
                }
            }

            if (isCommandMatch)
            {
                //コマンドの判定を起動させる
                commandDetected = true;

                Debug.Log("Konami Command Detected!");

                //隠しキャラを出現させる
                GameManager.instance._secretChara = true;
                SEManager.Instance.Play("SE/SFX86-BonusKonami");
            }
        }
    }
}
