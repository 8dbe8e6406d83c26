/*
 * Shows a debug text panel with GameManager's experience points, shoot-down count, game rank,
 * enemy bullet speed multiplier and option move lock. Start builds the string once. After that it
 * is rebuilt only on frames where one of those values differs from the copy cached at the last
 * rebuild. Once the game has ended, Update deactivates the whole object instead.
 */
using UnityEngine;
using TMPro;
public class UI_DebugInfo : MonoBehaviour
{
    public TextMeshProUGUI _debugInfo;
    private int previousExperiencePoints = -1;
    private int previousAirShootDown = -1;
    private int previousGameRank = -1;
    private float previousEnemyBulletMultipler = -1;
    private bool previousOptionMoveLock;

    // Start is called before the first frame update
    void Start()
    {
        UpdateDebugInfo();
    }

    // Update is called once per frame
    void Update()
    {
        if(GameManager.instance._gameEnd)
        {
            gameObject.SetActive(false);
            return;
        }
        if(HasValueChanged())
        {
            UpdateDebugInfo();
        }
    }

    private bool HasValueChanged()
    {
        // 各変数が前回の値と異なるかを確認
        return previousExperiencePoints != GameManager.instance._experiencePoints ||
               previousAirShootDown != GameManager.instance._airShootDown ||
               previousGameRank != GameManager.instance._gameRank ||
               !Mathf.Approximately(previousEnemyBulletMultipler, GameManager.instance._enemyBulletMultiplier)||
               previousOptionMoveLock != GameManager.instance._optionMoveLock;
    }

    private void UpdateDebugInfo()
    {
        // デバック文字列の生成
        _debugInfo.text = "Exp. " + GameManager.instance._experiencePoints.ToString("000000") + "  StD. " + GameManager.instance._airShootDown.ToString("000000") +
        "\n" + "\nGameRank.  " + GameManager.instance._gameRank.ToString("000") + "\nENBSpeed * " + GameManager.instance._enemyBulletMultiplier.ToString("0.0") +
        "\n" + "\nOPMoveLock. " + GameManager.instance._optionMoveLock.ToString();

        previousExperiencePoints = GameManager.instance._experiencePoints;
        previousAirShootDown = GameManager.instance._airShootDown;
        previousGameRank = GameManager.instance._gameRank;
        previousEnemyBulletMultipler = GameManager.instance._enemyBulletMultiplier;
        previousOptionMoveLock = GameManager.instance._optionMoveLock;
    }
}
