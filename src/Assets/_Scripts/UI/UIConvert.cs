/*
 * Moves a world point onto the UI plane: the main camera projects it to the screen, then the UI
 * camera maps it back at zero depth.
 */
using UnityEngine;

public class UIConvert : MonoBehaviour
{
    public static Vector3 WorldToUI(Vector3 worldPoint)
    {
        var screenPoint = Camera.main.WorldToScreenPoint(worldPoint);
        screenPoint.z = 0;

        var tempPoint = Vector3.zero;
        tempPoint = UICamera.currentCamera.ScreenToWorldPoint(screenPoint);

        return tempPoint;
    }
}
