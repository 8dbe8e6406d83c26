/*
 * Creates the gameplay BGM object whenever Scene_TestRoom loads, first destroying the one it
 * created before, so this component keeps at most one such object. The prefab is picked from
 * gameObjectList by MusicManager's _bgmSelectNumber.
 */
using System.Collections.Generic;
using KanKikuchi.AudioManager;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicBox : MonoBehaviour
{
    [Header("音楽オブジェクトリスト")]
    public List<GameObject> gameObjectList;
    // 0~3(0とか1はTitle用)、Medlyは単発入れで

    //どのメロディにするかの制御
    private GameObject currentObject;  // 現在表示されているゲームオブジェクト

    void Start()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }
    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded; // イベントのハンドラを解除
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "Scene_TestRoom")
        {
           //現在起動しているほかのBGMのオブジェクトを削除し、新たにGameSceneのBGMを流す
            _GamePlayMusicBox();
        }
    }
    //現在起動しているほかのBGMのオブジェクトを削除し、新たにGameSceneのBGMを流す
    public void _GamePlayMusicBox()
    {
        //以前表示されていたゲームオブジェクトを削除
        if (currentObject != null)
        {
            Destroy(currentObject);
        }
        //MusicManagerで選択された番号のBGMオブジェクトを生成する
        int select = MusicManager.instance._bgmSelectNumber;
        // select must be a valid index into gameObjectList; an out-of-range value throws here,
        // after Destroy has already been called on the previous object.
        currentObject = Instantiate(gameObjectList[select], transform.position, Quaternion.identity);
    }

    

    
}
