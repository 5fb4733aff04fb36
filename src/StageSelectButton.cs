using UnityEngine;

/// <summary>
/// Empty component that marks an item of the stage list.
/// </summary>
public class StageSelectButton : MonoBehaviour {
}
