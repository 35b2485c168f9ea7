/*
 * Detects one shake by comparing each reading with a slowly following low-pass average: the
 * accelerometer on Android, the mouse position elsewhere. Once enabled through IsShakeDetecting,
 * the first deviation large enough stops detection, sets IsShakeDetected and vibrates. A lost game
 * clears both flags.
 */
using UnityEngine;
public class ShakeDetection : MonoBehaviour
{
    private float accelerometerUpdateInterval = 1.0f / 60.0f;
    private float lowPassKernelWidthInSecond = 1.0f;
    private float shakeDetectionThreshold = 2.0f;
    private float lowPassFilterFactor;
    private Vector3 lowPassValue = Vector3.zero;
    private Vector3 acceleration;
    private Vector3 deltaAcceleration;
    private bool isShakeDetecting;
    private bool isShakeDetected;

    public bool IsShakeDetecting
    {
        set { isShakeDetecting = value; }
    }
    public bool IsShakeDetected
    {
        get { return isShakeDetected; }
        set { isShakeDetected = value; }
    }
    void Start()
    {
        // 1/60 over 1 s gives about 0.0167, so the average moves 1.7% toward each reading.
        lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSecond;
        // Squared once (2 becomes 4) so deviations compare by sqrMagnitude without a square root.
        shakeDetectionThreshold *= shakeDetectionThreshold;
        // Seeding with the current reading keeps the first frame from looking like a shake.
        if (Application.platform == RuntimePlatform.Android)
            lowPassValue = Input.acceleration;
        else
            lowPassValue = Input.mousePosition;
    }

    void Update()
    {
        if (isShakeDetecting)
        {
            if (Application.platform == RuntimePlatform.Android)
                acceleration = Input.acceleration;
            else
                acceleration = Input.mousePosition;
            lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
            deltaAcceleration = acceleration - lowPassValue;
            if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold)
            {
                isShakeDetecting = false;
                isShakeDetected = true;
                Handheld.Vibrate();
                Debug.Log("Shake event with value: " + deltaAcceleration.sqrMagnitude);
            }
        }
        if (GameController.CurState == GameState.Lost)
        { 
            isShakeDetecting = false;
            isShakeDetected = false;
        }

    }
}
