/*
 * Rocks the object about its z axis between minus and plus a sway angle, easing that angle toward
 * a target set by AdjustSwayAngle. Restart disables the component and recentres the angle, so
 * Update stays idle until something enables it again.
 */
using UnityEngine;

public sealed class StackSwayController : MonoBehaviour, IRestartable
{
    [SerializeField]
    [Tooltip("The minimum sway angle.")]
    private float minimumSwayAngle = 0.25f;

    [SerializeField]
    [Tooltip("The maximum sway angle.")]
    private float maximumSwayAngle = 1.5f;

    [SerializeField]
    [Tooltip("The maximum amount that the sway angle can be adjusted in a single adjustment.")]
    private float maximumSwayAngleAdjustment = 0.25f;

    [SerializeField]
    [Tooltip("The time it takes for the sway angle adjustment to occur.")]
    private float swayAngleAdjustmentSpeed = 1;

    [SerializeField]
    [Tooltip("The sway speed.")]
    private float swaySpeed = 0.5f;

    private float swayAngle;
    private float nextSwayAngle;

    private float swayChangeVelocity;

    private float swayTime;

    public void AdjustSwayAngle(float lerp)
    {
        // lerp from 0 to 1 maps onto the angle range, so 0.5 gives 0.875 with the defaults. The
        // change is then capped to 0.25 either side of the current target.
        float swayAngle = lerp * (maximumSwayAngle - minimumSwayAngle) + minimumSwayAngle;
        swayAngle = Mathf.Clamp(swayAngle, nextSwayAngle - maximumSwayAngleAdjustment, nextSwayAngle + maximumSwayAngleAdjustment);

        this.nextSwayAngle = swayAngle;
    }

    #region IRestartable implementation

    public void Restart()
    {
        enabled = false;

        // The midpoint of the range, 0.875 with the defaults.
        swayAngle = nextSwayAngle = (maximumSwayAngle - minimumSwayAngle) / 2 + minimumSwayAngle;
        swayChangeVelocity = 0;
        swayTime = 0;
    }

    #endregion

    private void Update()
    {
        swayAngle = Mathf.SmoothDampAngle(swayAngle, nextSwayAngle, ref swayChangeVelocity, swayAngleAdjustmentSpeed);
        swayTime += Time.deltaTime;

        Vector3 eulerAngles = transform.eulerAngles;
        // PingPong runs from 0 to 1 and back, so with swaySpeed 0.5 each swing from one side to
        // the other takes two seconds.
        eulerAngles.z = Mathf.SmoothStep(-swayAngle, swayAngle, Mathf.PingPong(swayTime * swaySpeed, 1));

        transform.eulerAngles = eulerAngles;
    }
}
