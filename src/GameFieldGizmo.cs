/*
 * Empty component with no fields or methods of its own.
 */
using BRIVONOR;
using UnityEngine;

public class GameFieldGizmo : MonoBehaviour {
}
