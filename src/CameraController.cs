/*
 * Sets a shared static flag while any 2D trigger collider stays on this object and clears it on
 * exit.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public static bool isCollision = false;
    private void OnTriggerStay2D(Collider2D collision)
    {
        isCollision = true;
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        isCollision = false;
    }
}
