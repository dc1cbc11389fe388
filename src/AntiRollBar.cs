/*
 * Couples the two wheels of one axle on each physics step. It measures how far each suspension is
 * extended and pushes the body at the two wheel positions in opposite directions, in proportion to
 * the difference.
 */
using UnityEngine;

public class AntiRollBar : MonoBehaviour
{
    public WheelCollider WheelL;
    public WheelCollider WheelR;
    public float AntiRoll = 5000.0f;

    private void FixedUpdate()
    {
        WheelHit hit;
        // A wheel off the ground keeps 1.0 and counts as fully extended.
        float travelL = 1.0f;
        float travelR = 1.0f;

        bool groundedL = WheelL.GetGroundHit(out hit);
        if (groundedL)
            travelL = (-WheelL.transform.InverseTransformPoint(hit.point).y - WheelL.radius) / WheelL.suspensionDistance;

        bool groundedR = WheelR.GetGroundHit(out hit);
        if (groundedR)
            travelR = (-WheelR.transform.InverseTransformPoint(hit.point).y - WheelR.radius) / WheelR.suspensionDistance;

        // Example: travelL 0.8, travelR 0.4 and AntiRoll 5000 give 2000, applied downward at the
        // left wheel and upward at the right.
        var antiRollForce = (travelL - travelR) * AntiRoll;

        if (groundedL)
            rigidbody.AddForceAtPosition(WheelL.transform.up*-antiRollForce,
                   WheelL.transform.position);
        if (groundedR)
            rigidbody.AddForceAtPosition(WheelR.transform.up*antiRollForce,
                   WheelR.transform.position);
    }
}
