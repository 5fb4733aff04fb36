/*
 * Shows one skill's cooldown. SkillCDManager sets it up, and it counts down each frame while
 * filling a cover image. When the time runs out, it deactivates its own game object and asks
 * SkillCDManager to re-lay the row, which removes it from the list.
 */
using UnityEngine;
using BRIVONOR;
using UnityEngine.UI;

public class SkillCoolDownUI : BaseMonoBehaviour {

    [Header("UI Reference")]
    public Image imgIcon;
    public Image imgCover;
    [HideInInspector]
    public RectTransform t_rectTransform;

    private float duration;
    private float durationCD;
    private SkillType skillType;

    public override void Awake() {
        base.Awake();
        t_rectTransform = GetComponent<RectTransform>();
    }

    public void SetSkillCoolDownUI(Sprite icon, float duration, SkillType type) {
        imgIcon.sprite = icon;
        this.duration = duration;
        this.durationCD = duration;
        this.skillType = type;       
    }

    public void SetSkillCoolDownTime(float duration) {
        // Restarts the countdown over the new duration, so the cover fills from 0 again.
        this.duration = duration;
        durationCD = duration;
    }

    void Update() {
        durationCD -= Time.deltaTime;

        if (durationCD <= 0f) {
            // Deactivating stops Update, so the rearrange below runs only once per expiry.
            t_gameObject.SetActive(false);
            SkillCDManager.instance.ArrangeSkillCDUI();
        }
        else {
            // The fill grows from 0 to 1 as time passes. With a duration of 10 and 2.5 remaining,
            // the fill is 0.75.
            imgCover.fillAmount = 1f - durationCD / duration;
        }
    }

    public SkillType GetSkillType() {
        return skillType;
    }
}
