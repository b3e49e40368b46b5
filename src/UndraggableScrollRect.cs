/*
 * Subclasses ScrollRect without adding or overriding anything, so it behaves exactly like one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UndraggableScrollRect : ScrollRect
{
}
