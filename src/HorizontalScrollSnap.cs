/*
 * Turns a ScrollRect's children into a snapping carousel. Initialize spaces the children evenly
 * and sizes the content to fit them. Update then lerps the content until the item at
 * currentItemIndex is at the snap point. A drag stops snapping; when the drag ends, the nearest
 * item is picked and snapping restarts. The next and previous buttons step the index instead.
 * While the content moves, each item is scaled and faded by its distance from that point, and
 * ScrollMoveXCallback receives the content's x movement. The chosen item is also moved to the end
 * of its siblings so it draws on top.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

[RequireComponent(typeof(ScrollRect))]
public class HorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler {

    /// <summary>
    /// Each child needs a CanvasGroup as well as a RectTransform, because UpdateItemRenderer writes
    /// its alpha every frame while rendering.
    /// </summary>
    public struct Item {
        public RectTransform rectTransform;
        public CanvasGroup canvasGroup;

        public Item(RectTransform rect, CanvasGroup canvasGroup) {
            this.rectTransform = rect;
            this.canvasGroup = canvasGroup;
        }
    }

    private ScrollRect t_scrollRect;
    private RectTransform contentRectTransform;
    private int currentItemIndex;

    private bool isSnaping;
    /// <summary>
    /// Fraction from 0 to 1 of the current snap. It grows by deltaTime / snapTime, so a snap takes
    /// about snapTime seconds.
    /// </summary>
    private float snapProgress;
    private Vector2 startSnapPosition;
    public float snapTime = 1.0f;

    [Header("Lerp To Middle Item Properties")]
    public int startSelectItem;
    public float itemDistance;
    private float itemWidth;
    private List<Item> listItem = new List<Item>();

    [Header("Renderer Scale Item")]
    [Space]
    public float minScale;
    public float maxScale;
    public float affectScaleWidth;

    [Space]
    [Header("Renderer Transparent Item")]
    public float minAlpha;
    public float maxAlpha;
    public float affectTransparentWidth;

    [Space]
    [Header("Control Buttons")]
    public Button btnNextItem;
    public Button btnPreviousItem;

    public Callback<float> ScrollMoveXCallback;
    private float lastContentPosX;


    void Awake () {
        t_scrollRect = GetComponent<ScrollRect>();
        contentRectTransform = t_scrollRect.content;

        if (btnNextItem != null) {
            btnNextItem.onClick.AddListener(this.MoveNextItem);
        }

        if (btnPreviousItem != null) {
            btnPreviousItem.onClick.AddListener(this.MovePreviousItem);
        }

        Initialize();

        // Overrides the 0 that Initialize set. The first snap runs toward startSelectItem from
        // startSnapPosition, which stays at its default of zero until a move or a drag end records
        // a real start.
        currentItemIndex = startSelectItem;
        isSnaping = true;
    }

	void Initialize () {
        int childCount = contentRectTransform.childCount;

        for (int i = 0; i < childCount; i++) {
            var rect = contentRectTransform.GetChild(i).GetComponent<RectTransform>();
            var canvasGroup = contentRectTransform.GetChild(i).GetComponent<CanvasGroup>();

            listItem.Add(new Item(rect, canvasGroup));
        }

        // Every item is spaced using the first child's width, so the content needs at least one
        // child, and items are laid out as if they were all this wide.
        itemWidth = listItem[0].rectTransform.rect.width;

        // There is one gap before each item and one after the last. With 3 items 200 wide and a
        // distance of 50, the width is 4*50 + 3*200 = 800.
        float width = (childCount+1) * itemDistance + childCount * itemWidth;
        contentRectTransform.sizeDelta = new Vector2(width, contentRectTransform.rect.height);

        // Arrange item


        for (int i = 0; i < childCount; i++) {
            // Gives each item's center position. With width 200 and distance 50, the items sit at
            // x = 250, 500 and 750.
            listItem[i].rectTransform.anchoredPosition 
                = new Vector2(i * (itemDistance + itemWidth) + (itemWidth/2f + itemDistance), 0f);
        }

        currentItemIndex = 0;
        var parent = listItem[currentItemIndex].rectTransform.parent;
        // Reparenting makes the item the last child, and moving it back keeps it last, so it
        // renders above its siblings. The same trick is used wherever the chosen item changes.
        listItem[currentItemIndex].rectTransform.SetParent(transform);
        listItem[currentItemIndex].rectTransform.SetParent(parent);


        lastContentPosX = contentRectTransform.anchoredPosition.x;
    }

    int GetNearestMiddleItemIndex() {
        float posX = contentRectTransform.anchoredPosition.x;
        // The content moves left by (width + distance) per item. With width 200 and distance 50,
        // posX = -260 gives -1.04, which rounds to -1, so the index is 1.
        int nearestIndex = Mathf.Abs(Mathf.RoundToInt(posX / (itemWidth + itemDistance)));

        // A positive x means the content was dragged right of the first item, where the division
        // would give a wrong nonzero index, so the first item is forced.
        if (posX > 0) {
            nearestIndex = 0;
        }

        nearestIndex = Mathf.Clamp(nearestIndex, 0, listItem.Count - 1);

        var parent = listItem[nearestIndex].rectTransform.parent;
        listItem[nearestIndex].rectTransform.SetParent(transform);
        listItem[nearestIndex].rectTransform.SetParent(parent);


        return nearestIndex;
    }

    void Update () {
        if (isSnaping) {
            SnapToNearestTime();
            UpdateItemRenderer();
        }
	}

    void SnapToNearestTime() {
        lastContentPosX = contentRectTransform.anchoredPosition.x;

        // This offset is the content x at which item currentItemIndex sits where item 0 starts.
        // For example, index 2 with a spacing of 250 gives -500.
        Vector2 targetPosition = new Vector2(-currentItemIndex* (itemWidth + itemDistance), 0f);

        if (snapProgress < 1f) {
            snapProgress += Time.deltaTime / (snapTime);
        }
        else {
            // The progress reaches 1 one frame after it first passes 1. Vector2.Lerp clamps t, so
            // the overshooting frame still lands exactly on the target.
            snapProgress = 1f;
            isSnaping = false;
        }

        contentRectTransform.anchoredPosition = Vector2.Lerp(startSnapPosition, targetPosition, snapProgress);

        if (ScrollMoveXCallback != null) {
            // The callback receives the content's x change for this frame only, because
            // lastContentPosX was read at the top of this method.
            ScrollMoveXCallback.Invoke(contentRectTransform.anchoredPosition.x - lastContentPosX);
        }
    }

    void UpdateItemRenderer () {
        float contentPosX = contentRectTransform.anchoredPosition.x;
        for (int i = 0; i < listItem.Count; i++) {
            // The distance is zero when the content is at this item's snap position. Both scale
            // and alpha use 1 - distance / width, clamped by Lerp. With affectScaleWidth 500 and a
            // distance of 250, the scale is halfway between minScale and maxScale. Beyond 500 it
            // stays at minScale.
            float distance = Mathf.Abs(contentPosX + (i * (itemWidth + itemDistance)));
            float scale = Mathf.Lerp(minScale, maxScale, Mathf.Lerp(1f, 0f, distance / affectScaleWidth));
            listItem[i].rectTransform.localScale = new Vector2(scale, scale);

            float alpha = Mathf.Lerp(minAlpha, maxAlpha, Mathf.Lerp(1f, 0f, distance / affectTransparentWidth));
            listItem[i].canvasGroup.alpha = alpha;
        }
    }

    /// <summary>
    /// Clamping keeps the index in range, so at the ends the call just restarts a snap to the same
    /// item. Each snap starts from wherever the content currently is.
    /// </summary>
    public void MoveNextItem() {
        currentItemIndex ++;
        currentItemIndex = Mathf.Clamp(currentItemIndex, 0, listItem.Count - 1);
        isSnaping = true;
        startSnapPosition = contentRectTransform.anchoredPosition;
        snapProgress = 0f;

        var parent = listItem[currentItemIndex].rectTransform.parent;
        listItem[currentItemIndex].rectTransform.SetParent(transform);
        listItem[currentItemIndex].rectTransform.SetParent(parent);
    }

    public void MovePreviousItem() {
        currentItemIndex --;
        currentItemIndex = Mathf.Clamp(currentItemIndex, 0, listItem.Count-1);
        isSnaping = true;
        startSnapPosition = contentRectTransform.anchoredPosition;
        snapProgress = 0f;

        var parent = listItem[currentItemIndex].rectTransform.parent;
        listItem[currentItemIndex].rectTransform.SetParent(transform);
        listItem[currentItemIndex].rectTransform.SetParent(parent);
    }

    public int GetChosenItemIndex() {
        return currentItemIndex;
    }

    public StageSelectButton GetCurrentStageSelectButton() {
        return listItem[currentItemIndex].rectTransform.GetComponent<StageSelectButton>();
    }

    /// <summary>
    /// Stops the snap so the ScrollRect's own drag moves the content. lastContentPosX becomes the
    /// baseline for the first OnDrag delta.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData) {
        isSnaping = false;
        lastContentPosX = contentRectTransform.anchoredPosition.x;
    }


    public void OnDrag(PointerEventData eventData) {
        // Update renders only while snapping, so during a drag the scale and fade are refreshed
        // here.
        UpdateItemRenderer();

        if (ScrollMoveXCallback != null) {
            ScrollMoveXCallback.Invoke(contentRectTransform.anchoredPosition.x - lastContentPosX);
            // The baseline advances only when a callback is set, so each invoke reports the
            // movement since the previous drag event.
            lastContentPosX = contentRectTransform.anchoredPosition.x;
        }
    }

    public void OnEndDrag(PointerEventData eventData) {
        isSnaping = true;
        // The snap target comes from where the drag left the content, so a drag can jump several
        // items at once.
        currentItemIndex = GetNearestMiddleItemIndex();
        startSnapPosition = contentRectTransform.anchoredPosition;
        snapProgress = 0f;
    }
}
