/*
 * Shows a character's health through the _Cutoff value of its own material copy. It also holds the
 * bar at the world rotation it had in Awake, even when the parent character turns.
 */
using UnityEngine;
using BRIVONOR;

public class CharacterHealthBar : BaseMonoBehaviour
{
    private Material healthBarMaterial;
    private int proID_cutoff;
    private Quaternion originalRotation;
    public override void Awake()
    {
        base.Awake();

        proID_cutoff = Shader.PropertyToID("_Cutoff");
        // Each bar drives its own copy of the material.
        healthBarMaterial = GetComponentInChildren<Renderer>().material;
        originalRotation = t_transform.rotation;
    }

    public void SetHealthBar(int currentHealth, int maxHealth)
    {
        // Full health maps to 0.5 and zero health to 1. For example, 30 of 60 gives 1 - 0.5 * 0.5
        // = 0.75. The float cast keeps the ratio from being integer-divided.
        healthBarMaterial.SetFloat(proID_cutoff, 1 - (float)currentHealth / maxHealth * 0.5f);
    }

    void Update()
    {
        t_transform.rotation = originalRotation;
    }
}
