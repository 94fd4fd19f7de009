/*
 * Swings this object back and forth about its z axis and bobs a hook transform up and down, each
 * on its own period and phase, and eases the hook out by an extra offset while an object is held.
 * AttachObject makes an object kinematic, parents it to the hook and turns off its offscreen
 * despawning; DropAttachedObject undoes this and launches the object with the hook's measured
 * velocity. Update computes the swing and records the hook velocity, then LateUpdate pins the
 * crane at a fixed offset from the camera and stretches the cable to the hook. The component
 * disables itself in Awake and Restart, so another component must enable it.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Provides basic swinging motion for a GameObject.
/// 
/// Swings in an infinity symbol (or figure-8) pattern. Horizontal swinging is
/// the primary pattern while vertical swinging is the secondary pattern.
/// </summary>
public sealed class CraneController : MonoBehaviour, IRestartable
{
    [System.Serializable]
    public class CraneControllerEvent : UnityEvent<GameObject> { }

    [SerializeField]
    private float horizontalSwingRange = 15;
    [SerializeField]
    private float verticalSwingRange = 1;
    [SerializeField]
    private float horizontalSwingTime = 1;
    [SerializeField]
    private float verticalSwingTime = 1;
    [Range(0, 1)]
    [SerializeField]
    private float verticalSwingStart;
    [Range(0, 1)]
    [SerializeField]
    private float horizontalSwingStart = 0.5f;
    [SerializeField]
    private Camera craneCamera;
    [SerializeField]
    private Vector3 offsetFromCamera;
    [SerializeField]
    private Transform craneHookTransform;
    [SerializeField]
    private Vector3 craneHookOffset;
    [SerializeField]
    private Vector3 objectOffsetFromCraneHook;
    [SerializeField]
    private float craneVelocityTransferScale;
    [SerializeField]
    private float timeToExtendCraneHook = 0.5f;

    [SerializeField]
    private LineRenderer cableLineRenderer;

    public CraneControllerEvent AttachedObjectToCrane;
    public CraneControllerEvent DroppedObjectFromCrane;

    private Transform transform;
    private Transform cameraTransform;

    private GameObject attachedObject;
    private Vector3 craneHookVelocity;

    private float swingTime;
    private float craneHookOffsetLerp;

    public void AttachObject(GameObject objectToAttach)
    {
        // Resetting to 0 makes the hook ease out from its retracted position, over
        // timeToExtendCraneHook seconds, for every newly attached object.
        craneHookOffsetLerp = 0;

        attachedObject = objectToAttach;
        // Kinematic so the physics engine leaves the object to the hook's parenting;
        // DropAttachedObject turns this off again.
        attachedObject.rigidbody.isKinematic = true;

        // parent the object to the hook
        attachedObject.transform.parent = craneHookTransform;
        // Set after parenting, so these values are relative to the hook.
        attachedObject.transform.localPosition = objectOffsetFromCraneHook;
        attachedObject.transform.localRotation = Quaternion.LookRotation(craneHookTransform.forward);

        var despawn = attachedObject.GetComponent<DespawnWhenOffscreen>();
        if (despawn != null)
        {
            // Paired with the re-enable in DropAttachedObject, so despawning is off only while the
            // object hangs from the crane.
            despawn.enabled = false;
        }

        attachedObject.SendMessage("OnAttachedToCrane", SendMessageOptions.DontRequireReceiver);
        
        if (AttachedObjectToCrane != null)
        {
            AttachedObjectToCrane.Invoke(attachedObject);
        }
    }

    public void DropAttachedObject()
    {
        // no object is attached
        if (attachedObject == null)
        {
            return;
        }

        // unparent the object
        attachedObject.transform.parent = null;

        // disable kinematics and give the falling objecting the velocity of the crane hook
        attachedObject.rigidbody.isKinematic = false;
        // Zeroing both velocities first means the VelocityChange force below sets the final
        // velocity to exactly craneHookVelocity times craneVelocityTransferScale, e.g. (4,0,0)
        // times 0.5 gives (2,0,0).
        attachedObject.rigidbody.velocity = Vector3.zero;
        attachedObject.rigidbody.angularVelocity = Vector3.zero;
        attachedObject.rigidbody.AddForce(craneHookVelocity * craneVelocityTransferScale, ForceMode.VelocityChange);

        var despawn = attachedObject.GetComponent<DespawnWhenOffscreen>();
        if (despawn != null)
        {
            despawn.enabled = true;
        }

        attachedObject.SendMessage("OnDroppedFromCrane", SendMessageOptions.DontRequireReceiver);
        
        if (DroppedObjectFromCrane != null)
        {
            DroppedObjectFromCrane.Invoke(attachedObject);
        }

        // Cleared only after the events, so listeners still get the object; with no object, Update
        // starts retracting the hook.
        attachedObject = null; // null out the reference
    }

    public void Restart()
    {
        // Leaves the crane disabled, as Awake does, until something enables it again.
        enabled = false;

        attachedObject = null;

        craneHookVelocity = Vector3.zero;

        swingTime = 0;
        craneHookOffsetLerp = 0;
    }

    void Awake()
    {
        if (craneCamera == null)
        {
            craneCamera = Camera.main;
        }

        transform = GetComponent<Transform>();
        cameraTransform = craneCamera.GetComponent<Transform>();

        // Local space keeps point 0 at the renderer's origin while the crane moves; LateUpdate
        // moves point 1 to the hook every frame.
        cableLineRenderer.useWorldSpace = false;
        cableLineRenderer.SetVertexCount(2);
        cableLineRenderer.SetPosition(0, Vector3.zero);

        enabled = false; // only starts once set by some game controller
    }

    void Update()
    {
        swingTime += Time.deltaTime;
        if (attachedObject != null)
        {
            // Moves toward 1 while holding an object and toward 0 otherwise; e.g. with
            // timeToExtendCraneHook 0.5 and deltaTime 0.1 it changes by 0.2 per frame, so it goes
            // from 0 to 1 in 5 frames.
            craneHookOffsetLerp = Mathf.Clamp01(craneHookOffsetLerp + (Time.deltaTime / timeToExtendCraneHook));
        }
        else
        {
            craneHookOffsetLerp = Mathf.Clamp01(craneHookOffsetLerp - (Time.deltaTime / timeToExtendCraneHook));
        }

        Vector3 newRotation = transform.eulerAngles;
        Vector3 newHookLocalPosition = craneHookTransform.localPosition;
        // Captured before the hook moves, so the velocity below comes from this frame's
        // displacement alone.
        Vector3 oldHookPosition = craneHookTransform.position;
        // PingPong turns the phase into a 0-to-1-to-0 ramp and SmoothStep eases it across ±range;
        // with time 1 and start 0.5, swingTime 0 gives 0 degrees and swingTime 0.5 gives +15, so
        // one full back-and-forth takes twice horizontalSwingTime.
        newRotation.z =
            Mathf.SmoothStep(
                -horizontalSwingRange,
                 horizontalSwingRange,
                 Mathf.PingPong((swingTime / horizontalSwingTime) + horizontalSwingStart, 1));
        newHookLocalPosition.y =
            Mathf.SmoothStep(
                -verticalSwingRange, 
                 verticalSwingRange,
                 Mathf.PingPong((swingTime / verticalSwingTime) + verticalSwingStart, 1));
        transform.eulerAngles = newRotation;
        // The extension offset is eased with SmoothStep and added on top of the vertical bob.
        craneHookTransform.localPosition = newHookLocalPosition + (craneHookOffset * Mathf.SmoothStep(0, 1, craneHookOffsetLerp));
        // Skipped when deltaTime is 0, to avoid dividing by zero; the last velocity is kept.
        if (Time.deltaTime > 0)
        {
            craneHookVelocity =
                (craneHookTransform.position - oldHookPosition) / Time.deltaTime;
        }
    }

    /// <summary>
    /// Runs after every Update, so the crane follows the camera position after that frame's camera
    /// movement.
    /// </summary>
    void LateUpdate()
    {
        // cranes always stay the same distance away from the camera
        transform.position = cameraTransform.position + offsetFromCamera;

        // update line renderer
        cableLineRenderer.SetPosition(1, craneHookTransform.localPosition);
    }
}
