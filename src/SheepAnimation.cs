/*
 * Turns messages sent by the crane and Stackable into Animator triggers; a miss, a knock-off and a
 * ground hit all fire the same Missed trigger. On drop it also starts a coroutine that eases the z
 * rotation back to zero for as long as the Stackable is neither stacked, missed nor knocked off.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Stackable))]
[RequireComponent(typeof(Animator))]
public class SheepAnimation : MonoBehaviour
{
    /// <summary>
    /// Hashed once for every instance, so SetTrigger avoids a string lookup.
    /// </summary>
    private static int paramIsFalling = Animator.StringToHash("IsFalling");
    private static int paramLanded = Animator.StringToHash("Landed");
    private static int paramMissed = Animator.StringToHash("Missed");
    private static int paramReset = Animator.StringToHash("Reset");

    private Animator animator;
    private Stackable stackable;

    [Tooltip("The amount of time the object takes to reorient itself while falling.")]
    [SerializeField]
    private float falllingReorientationTime = 0.5f;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        stackable = GetComponent<Stackable>();
    }

    private void OnSpawned()
    {
        animator.SetTrigger(paramReset);
    }

    private void OnDroppedFromCrane()
    {
        animator.SetTrigger(paramIsFalling);

        StartCoroutine(Reorient());
    }

    private void OnAddedToStack()
    {
        animator.SetTrigger(paramLanded);
    }

    private void OnMissedStack()
    {
        animator.SetTrigger(paramMissed);
    }

    private void OnKnockedOffStack()
    {
        animator.SetTrigger(paramMissed);
    }

    private void OnHitGround()
    {
        animator.SetTrigger(paramMissed);
    }

    IEnumerator Reorient()
    {
        if (falllingReorientationTime > 0)
        {
            // eulerAngles.z is in 0 to 360; mapping values above 180 to negative, e.g. 350 to -10,
            // makes the ease turn 10 degrees instead of 350.
            float startingZRot = transform.eulerAngles.z <= 180 ?
                transform.eulerAngles.z : transform.eulerAngles.z - 360;

            float fallingInterp = 0;
            while (!stackable.IsStacked && !stackable.Missed && !stackable.KnockedOff)
            {
                fallingInterp += Time.deltaTime / falllingReorientationTime;
                // Clamped so the rotation stays at 0 once the time has elapsed, while the loop
                // keeps running until a landing flag is set.
                if (fallingInterp > 1)
                {
                    fallingInterp = 1;
                }

                var eulerAngles = transform.eulerAngles;
                eulerAngles.z = Mathf.SmoothStep(startingZRot, 0, fallingInterp);
                transform.eulerAngles = eulerAngles;

                // Resumes next frame, once per frame.
                yield return 0;
            }
        }
    }
}
