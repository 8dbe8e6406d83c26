/*
 * Switches between the two sample scenes: if the first loaded scene is AssistantSample1 it loads
 * AssistantSample2, otherwise it loads AssistantSample1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// AssistantSampleシーン切り替え用クラス
/// </summary>
public class AssistantSampleButton : MonoBehaviour
{
	public void LoadScene()
	{
		SceneManager.LoadScene(SceneManager.GetSceneAt(0).name == "AssistantSample1" ? "AssistantSample2" : "AssistantSample1");
	}
}
