/*
 * Keeps a row of cooldown widgets, one per active skill, under this object. AddSkill restarts an
 * active widget of the same type or spawns a pooled one and adds it. ArrangeSkillCDUI drops
 * inactive widgets from the list and lays the rest out from x = 0, horizontalDistance apart. Each
 * widget calls ArrangeSkillCDUI when its timer ends, so the row closes gaps.
 */
using UnityEngine;
using BRIVONOR;
using System.Collections.Generic;

public class SkillCDManager : Singleton<SkillCDManager> {

    [Header("Skill Cool Down UI Arrange")]
    public float horizontalDistance;

    [System.Serializable]
    public struct SkillSprites {
        public SkillType skillType;
        public Sprite icon;
    }

    public SkillSprites[] skillSprites;

    [HideInInspector]
    public List<SkillCoolDownUI> listSkillUI = new List<SkillCoolDownUI>();

    public void ArrangeSkillCDUI() {
        float startPos = 0f;

        for (int i = 0; i < listSkillUI.Count; i++) {
            if (!listSkillUI[i].t_gameObject.activeInHierarchy) {
                // Stepping i back keeps the widget that slid into slot i from being skipped.
                listSkillUI.RemoveAt(i);
                i--;
                continue;
            }

            listSkillUI[i].t_rectTransform.anchoredPosition3D = new Vector3(startPos, 0f, 0f);
            // For example, with a horizontalDistance of 80, three active widgets sit at x = 0, 80
            // and 160.
            startPos += horizontalDistance;
        }
    }

    public void AddSkill(SkillType type, float time) {
        foreach (SkillCoolDownUI skillUI in listSkillUI) {
            if (!skillUI.t_gameObject.activeInHierarchy) {
                continue;
            }
            if (skillUI.GetSkillType() == type) {
                skillUI.SetSkillCoolDownTime(time);
                return;
            }
        }

        AddSkillItemUI(type, time);
    }

    void AddSkillItemUI(SkillType type, float time) {
        Sprite icon = null;

        // If no entry matches the type, the icon stays null and the widget shows no sprite.
        foreach (var s in skillSprites) {
            if (s.skillType == type) {
                icon = s.icon;
                break;
            }
        }

        var obj = PoolingHelper.SpawnObject(ObjectPoolID.UI_SkillCD).GetComponent<SkillCoolDownUI>();
        obj.t_rectTransform.SetParent(t_transform);
        // Reparenting keeps the world scale by default, which can leave the local scale off, so it
        // is reset to one.
        obj.t_rectTransform.localScale = Vector3.one;

        obj.SetSkillCoolDownUI(icon, time, type);

        listSkillUI.Add(obj);

        ArrangeSkillCDUI();
    }
}
