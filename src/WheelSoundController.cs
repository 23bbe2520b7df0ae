/*
 * Plays a wheel tick sound each time the object's Z rotation enters a new sector of sectorAngle
 * degrees, checked once per frame.
 */
using UnityEngine;

public class WheelSoundController : MonoBehaviour
{
    [SerializeField]
    protected float sectorAngle;

    private Quaternion lastRotation;
    private int lastSector;
    private Transform cachedTransform;

    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }

    protected void Update()
    {
        // Skips the sector math on frames where the rotation has not changed.
        if (CachedTransform.localRotation != lastRotation)
        {
            lastRotation = CachedTransform.localRotation;
            // With 30-degree sectors, 95 degrees gives sector 3, and moving from 89 to 91 plays
            // one sound. Skipping several sectors within one frame still plays only one sound.
            var currentSector = (int) (CachedTransform.localEulerAngles.z/sectorAngle);
            if (currentSector != lastSector)
            {
                lastSector = currentSector;
                MasterAudio.PlaySound("Wheel Rotation Loop");
            }
        }
    }
}
