/*
 * Shows an unlock popup on each Shop_UnlockNewItem broadcast by activating the first child,
 * setting the icon, labelling the item as level 1 and playing the unlock sound; the subscription
 * is made in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockNewItem : MonoBehaviour
{
    [Header("UI References")]
    public Image imgItemIcon;
    public Text txtItemDescription;

    private GameObject rootGameObject;

    private void Awake()
    {
        Messenger.AddListener<Sprite, string>(GameEvent.Shop_UnlockNewItem, OnUnlockNewItem);
        rootGameObject = transform.GetChild(0).gameObject;
    }

    private void OnUnlockNewItem(Sprite itemIcon, string itemName)
    {
        rootGameObject.SetActive(true);
        imgItemIcon.sprite = itemIcon;
        txtItemDescription.text = itemName + " lv.1";
        AudioHelper.PlayAudio(AudioID.UI_UnlockItem);
    }
}
