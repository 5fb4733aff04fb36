/*
 * Styles a tab as focused when its button is clicked: focus colours on its own text and image, a
 * new title sprite, and unfocused colours on one other tab. Its own references are found in Awake;
 * the other tab's come from the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleShopTab : MonoBehaviour
{
    public Color textFocusColor;
    public Color textLostFocusColor;
    public Color buttonFocusColor;
    public Color buttonLostFocusColor;
    public Image imgShopTabTitle;
    public Sprite sprShopTabTitle;

    /// <summary>
    /// Private and filled in Awake, so this object needs an Image and a Button, and a Text on
    /// itself or a child.
    /// </summary>
    private ShopTab t_shopTab;
    public ShopTab otherShopTab;

    void Awake()
    {
        t_shopTab.txtShopTabTitle = GetComponentInChildren<Text>();
        t_shopTab.imgShopTab = GetComponent<Image>();
        GetComponent<Button>().onClick.AddListener(OnChooseShopTab);
    }

    void OnChooseShopTab()
    {
        // Set current shop tab color
        t_shopTab.txtShopTabTitle.color = textFocusColor;
        t_shopTab.imgShopTab.color = buttonFocusColor;
        imgShopTabTitle.sprite = sprShopTabTitle;

        // Set other shop tab color
        otherShopTab.txtShopTabTitle.color = textLostFocusColor;
        otherShopTab.imgShopTab.color = buttonLostFocusColor;
    }

    [System.Serializable]
    public struct ShopTab
    {
        public Text txtShopTabTitle;
        public Image imgShopTab;
    }
}
