/*
 * Spawns the ship prefab at GameManager's selected index as a child of this object. With 2
 * prefabs, index 1 spawns the second, while index 2 only logs a warning.
 */
using UnityEngine;

public class PlayerCharacter : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _playerCharacter;

    void Start()
    {
        int _selectPlayerSpsce = GameManager.instance._playerCharacter;

        if (_selectPlayerSpsce >= 0 && _selectPlayerSpsce < _playerCharacter.Length)
        {
            GameObject selectedPlayer = Instantiate(_playerCharacter[_selectPlayerSpsce].gameObject, transform.position, Quaternion.identity);
            selectedPlayer.transform.parent = transform;
        }
        else
        {
            Debug.LogWarning("指定されたプレイヤーキャラクターが存在しません。");
        }
    }
}
