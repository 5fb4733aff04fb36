/*
 * Shrinks this UI element to 80% once, in Awake, on screens whose aspect ratio is 1.6 or narrower
 * (for example 4:3, about 1.33).
 */
using UnityEngine;

public class FixShopSize : MonoBehaviour {

    private RectTransform t_rectTransform;

    void Awake() {
        t_rectTransform = GetComponent<RectTransform>();

        if (Camera.main.aspect <= 1.6f) {
            t_rectTransform.localScale = new Vector2(0.8f, 0.8f);
        }
    }
}
