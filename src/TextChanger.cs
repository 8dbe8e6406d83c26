/*
 * Rotates gameplay tips in one text: fade out, swap the text, fade in, then hold. The first swap
 * always shows the first tip, and later swaps pick a random tip that differs from the current one.
 * Both fades last fadeDuration, and the hold covers the rest of changeInterval.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TextChanger : MonoBehaviour
{
    public TextMeshProUGUI textMeshPro;
    public float changeInterval = 10f;
    public float fadeDuration = 1f;

    private string[] texts = { "【最新更新(2023.8.31)】\n「CARNIVAL MODE」ベーステストです。\nこのモードは制限時間10分でいかに早く1000万点を達成するかを競います。オプションのパワーアップが5段階まで上がります。\nランクに応じて敵の攻撃・挙動・出現頻度が大幅に上がります。\n※詳細は添付の更新情報をご確認ください。", "コンフィグ画面でハドソン系のミュージックを選択すると、ボーナス獲得の効果音がスターソルジャーのボーナス獲得音になりますw" ,"周期的に出てくるアイテムボックスの中身を取ると、数フレームごとに取った個数x10点ずつ加算されます。3個1セットで出現しますが全部壊すことで次の1セットが出現します。素点がどんどん上がるので、短時間記録を出すには大変効果的です。", "オプションエネルギーは収納時に時間により自動回復します。空中の飛行ターゲットを破壊することでも若干回復するようにもなっています。攻撃力が高まるオプション展開の継続時間を延長させることにもつながりますので、無理してでも敵機を破壊しに行ってみるのも攻略のポイントです。" , "シールドは時間の経過により徐々に回復します。\nシールド耐久力が0になると無防備になります。\n無防備の状態でダメージを食らうとプレイヤーアウト、無防備のまま10秒間耐えると、シールドが再展開されます。\nシールドは体当たりによる敵に高いダメージを与えます", "ゲーム中はいつでも「STARTボタン＋BACKボタン（キーボードはEnterキー＋escキー）」でタイトル画面に戻ります。\nタイトル画面で「BACKボタン（キーボードはescキー）」を押すことでゲーム終了です。", "空中の敵は基本8機の編隊行動でセット攻撃を仕掛けてきます（例外あり）。\nこのゲームは編隊を全滅させると次の編隊が登場する仕組み、通称「早回し」システムを採用しています。規定時間内にどんどん破壊しまくってください。画面上に存在することで「早回し」を止めるキャラクターも存在します。迷ったらとにかく破壊しまくるのがコツですw" , "敵機を破壊すると経験値によりオプションのパワーアップや、敵機を破壊した時の得点に倍率が掛かるなどの仕掛けがあります。\n経験値は飛行ターゲットよりも地上ターゲットの方が高く設定されています。", "敵の弾の速度は発射された位置とプレイヤーの位置が近いほど遅くなります。適度な間合いをとることで、敵の攻撃の弾避けにうまく利用することができます。", "ゲームの難易度は、ゲームの進行時間や破壊した敵機の数、獲得経験値や獲得スコアなど、様々な要因で上昇します。難易度が上昇すると、敵機や撃ってくる弾のスピードや発射頻度が上昇します。\n基本的に敵機が固くなるみたいなことはしないつもりです。"};
    private int currentIndex = 0;

    private bool isFirstText = true;  

    void Start()
    {
        // With changeInterval at or below fadeDuration, the hold time would be zero or negative,
        // so the rotation never starts.
        if (changeInterval <= fadeDuration)
        {
            Debug.LogError("changeInterval must be greater than fadeDuration");
            return;
        }

        StartCoroutine(ChangeTextRoutine());
    }

    IEnumerator ChangeTextRoutine()
    {
        while (true)
        {
            // Fade out
            for (float t = 0f; t < fadeDuration; t += Time.deltaTime)
            {
                textMeshPro.alpha = Mathf.Lerp(1f, 0f, t / fadeDuration);
                yield return null;
            }

            // Change the text
            if (isFirstText)
            {
                textMeshPro.text = texts[currentIndex];  
                isFirstText = false;
            }

            else
            {
                int newIndex = Random.Range(0, texts.Length);
                // A repeat draw moves to the next tip and wraps. Example: with 10 tips, current 9
                // and a draw of 9, the result is 0.
                currentIndex = (newIndex == currentIndex) ? (currentIndex + 1) % texts.Length : newIndex;
                textMeshPro.text = texts[currentIndex];
            }

            // Fade in
            for (float t = 0f; t < fadeDuration; t += Time.deltaTime)
            {
                textMeshPro.alpha = Mathf.Lerp(0f, 1f, t / fadeDuration);
                yield return null;
            }

            yield return new WaitForSeconds(changeInterval - fadeDuration);
        }
    }
}
