/*
 * Shows the selected title-screen music number and its title text, reading the number from the
 * MusicManager singleton and redrawing only when it changes.
 */
using TMPro;
using UnityEngine;

public class TitleMenu_MusicSelect : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _titleField;
    [SerializeField] private TextMeshProUGUI _carnivalModeBGMNumber;
    /// <summary>
    /// Starting at -1 makes the first Update redraw as well, since any real selection differs from
    /// it.
    /// </summary>
    private int previousBGMNumber = -1; // 前回のBGM番号を保存するための変数を追加

    // Start is called before the first frame update
    void Start()
    {
        _BGMChanger();
    }

    // Update is called once per frame
    void Update()
    {
        int _bgmnumber = MusicManager.instance._bgmSelectNumber;

        // BGMの番号が変更された場合のみ、_BGMChangerを呼び出す
        if (_bgmnumber != previousBGMNumber)
        {
            _BGMChanger();

            previousBGMNumber = _bgmnumber; // 現在のBGM番号を保存
        }
    }

    private void _BGMChanger()
    {
        // Padded to three digits, so 4 shows as 004.
        _carnivalModeBGMNumber.text = MusicManager.instance._bgmSelectNumber.ToString("000");

        // A number outside 0 to 4 updates the digits but leaves the previous title text in place.
        switch (MusicManager.instance._bgmSelectNumber)
        {
            case 0:
                _titleField.text = "None Music";
                break;

            case 1:
                _titleField.text = "A Shooting Star\n  /  Motoaki Furukawa";
                break;

            case 2:
                _titleField.text = "Quad Fighter K\n  /  Takeaki Kunimoto";
                break;

            case 3:
                _titleField.text = "SOLDIER BLADE Medley\n  /  Keita Hoshi,Makiko Tanifuji";
                break;

            case 4:
                _titleField.text = "Kukeiha Club Medley\n  /  Arrenged Motoaki Furukawa";
                break;
        }
    }
}
