/*
 * Hides this point on any trigger contact and advances the move tutorial.
 */
using BRIVONOR;
using UnityEngine;

public class TutorialMovePoint : MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
        gameObject.SetActive(false);
        TutorialManager.instance.ProgressMoveTutorial();
    }
}
