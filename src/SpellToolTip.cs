/*
 * Component with no fields or behavior.
 */
using UnityEngine;

public class SpellToolTip : MonoBehaviour {
}
