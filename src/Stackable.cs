using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(DespawnWhenOffscreen))]
public sealed class Stackable : MonoBehaviour
{
    [System.Serializable]
    public class ObjectStackedEvent : UnityEvent<float> { }

    [SerializeField]
    [Tooltip("Whether or not this object is the base object for the stack.")]
    private bool isStackBase;

    private Transform transform;
    private Rigidbody rigidbody;
    private DespawnWhenOffscreen despawn;

    [SerializeField]
    [Tooltip("The radius of the top of the stackable object, where other Stackables can land.")]
    private float topRadius = 0.25f;
    [Tooltip("The radius of the object's feet, which will land on top of other Stackables.")]
    [SerializeField]
    private float feetRadius = 0.25f;
    [Tooltip("Whether or not this object can be knocked off the stack once it's on.")]
    [SerializeField]
    private bool canBeKnockedOff = true;

    public bool IsStacked
    {
        get
        {
            return StackController != null ? true : false;
        }
    }
    public bool Missed { get; private set; }
    public bool KnockedOff { get; private set; }

    public StackController StackController { get; private set; }
    public PlayerController PlayerController { get; private set; }

    private void Awake()
    {
        transform = GetComponent<Transform>();
        rigidbody = GetComponent<Rigidbody>();
        despawn = GetComponent<DespawnWhenOffscreen>();
    }

    private void OnDespawned()
    {
        if (PlayerController != null && StackController == null)
        {
            PlayerController.StackableMissedStack(this, null);
        }

        StackController = null;
        PlayerController = null;

        Missed = false;
        KnockedOff = false;
    }

    private void OnBecameObjectInPlay(PlayerController playerController)
    {
        PlayerController = playerController;
    }

    private void OnResignedObjectInPlay(PlayerController playerController)
    {
        PlayerController = null;
    }

    private void OnBecameStackBase(StackController stackController)
    {
        StackController = stackController;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // only care about the first collision
        if (IsStacked || Missed || KnockedOff || isStackBase || PlayerController == null)
        {
            return;
        }

        var otherStackable = collision.gameObject.GetComponent<Stackable>();
        if (otherStackable != null) // collision with a stackable object
        {
            // stacked on top of other stack
            if (otherStackable.StackController == PlayerController.StackController)
            {
                // landed on top of all other objects
                if (PlayerController.StackController.TopObject == otherStackable)
                {
                    float horizontalPositionDelta = Mathf.Abs(otherStackable.transform.position.x - transform.position.x);
                    // object is close enough to stack on top of otherStackable
                    if (horizontalPositionDelta <= otherStackable.topRadius + feetRadius)
                    {
                        despawn.enabled = false;

                        // calculate accuracy
                        float accuracy = 1 - (horizontalPositionDelta / (otherStackable.topRadius + feetRadius));

                        StackController = otherStackable.StackController;
                        StackController.AddObjectToTop(this);

                        PlayerController.StackableStacked(this, accuracy);
                    }
                    // clipping; falls off
                    else
                    {
                        MissedStack();

                        // top object can be knocked off
                        if (otherStackable.canBeKnockedOff)
                        {
                            otherStackable.StackController.RemoveTopObject();
                            otherStackable.KnockOffOfStack(Vector3.zero);

                            // pass along any objects that were removed since this object didn't miss
                            var knockedOffObjects = new Stackable[] { otherStackable };
                            PlayerController.StackableMissedStack(this, knockedOffObjects);
                        }
                        // top object cannot be knocked off and clip the stack means the player missed
                        else
                        {
                            PlayerController.StackableMissedStack(this, null);
                        }
                    }
                }
                // somehow stacked missed all other objects; just ignore it
                else
                {
                    MissedStack();
                    PlayerController.StackableMissedStack(this, null);
                }
            }
            // stacked on first object
            else
            {
                // first object
                if (otherStackable.isStackBase && otherStackable.StackController.CurrentStackSize == 0)
                {
                    despawn.enabled = false;

                    StackController = otherStackable.StackController;
                    StackController.AddObjectToTop(this);

                    PlayerController.StackableStacked(this, 1);
                }
                else
                {
                    MissedStack();
                    PlayerController.StackableMissedStack(this, null);
                }
            }
        }
        else // collision with the floor
        {
            // the stack starts on the floor only when it has no base to land on first
            if (PlayerController.StackController.CurrentStackSize == 0 && PlayerController.StackController.TopObject == null)
            {
                despawn.enabled = false;

                StackController = PlayerController.StackController;
                StackController.AddObjectToTop(this);
                PlayerController.StackableStacked(this, 1);
            }
            else // missed first object
            {
                HitGround();
                PlayerController.StackableMissedStack(this, null);
            }
        }
    }

    private void MissedStack()
    {
        despawn.enabled = true;
        rigidbody.isKinematic = false;
        transform.parent = null;
        Missed = true;

        SendMessage("OnMissedStack", SendMessageOptions.DontRequireReceiver);
    }

    private void KnockOffOfStack(Vector3 force)
    {
        despawn.enabled = true;
        rigidbody.isKinematic = false;
        transform.parent = null;

        // add a little force in the x to make them do a little flip; we won't simulate their full stack
        rigidbody.AddForce(new Vector3(transform.localPosition.x < 0 ? -100 : 100, 10, 0));
        KnockedOff = true;

        SendMessage("OnKnockedOffStack", SendMessageOptions.DontRequireReceiver);
    }

    private void HitGround()
    {
        despawn.enabled = true;
        rigidbody.isKinematic = false;
        transform.parent = null;

        // add a little force in the x to make them do a little flip
        rigidbody.AddForce(new Vector3(PlayerController.StackController.transform.position.x - transform.position.x >= 0 ? -100 : 100, 0, 0));
        Missed = true;

        SendMessage("OnHitGround", SendMessageOptions.DontRequireReceiver);
    }
}
