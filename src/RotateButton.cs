/*
 * Raises a shared static flag when the pointer presses this UI element, which YukiGenerator reads
 * and clears.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RotateButton : MonoBehaviour, IPointerDownHandler
{
    public static bool onButtonDown = false;
    public void OnPointerDown(PointerEventData eventData)
    {
        onButtonDown = true;
    }

}
