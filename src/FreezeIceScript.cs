/*
 * Hides this ice effect when FreezeAllEnemy is broadcast with false; a true message leaves it as
 * it is.
 */
using UnityEngine;
using BRIVONOR;

public class FreezeIceScript : MonoBehaviour
{
    void Awake()
    {
        Messenger.AddListener<bool>(GameEvent.FreezeAllEnemy, OnFreeze);
    }
    void OnFreeze(bool isFreeze)
    {
        if (isFreeze == false)
            gameObject.SetActive(false);
    }
}
