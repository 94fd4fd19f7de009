using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Controlls a stack of objects; all objects have Stackable components.
/// 
/// Manages sppawning the GameObjects if they are offscreen and their positions
/// to be uniform with other stacks. Can be used to support multiple stacks in +/-x location.
/// </summary>
public sealed class StackController : MonoBehaviour, IRestartable
{
    [System.Serializable]
    public class StackGrewEvent : UnityEvent<int, Stackable> { } // current stack size, newly added stackable
    [System.Serializable]
    public class StackShrunkEvent : UnityEvent<int, Stackable[]> { } // current stack size, shrunken stackable

    [System.Serializable]
    private class StackObject
    {
        public StackObject(Stackable stackableReference, Vector3 position, Quaternion rotation, float timeAddedToStack)
        {
            StackableReference = stackableReference;
            Position = position;
            Rotation = rotation;
            TimeAddedToStack = timeAddedToStack;
        }

        public Stackable StackableReference { get; set; }
        public Vector3 Position { get; private set; } // position in stack
        public Quaternion Rotation { get; private set; } // rotation in stack
        public float TimeAddedToStack { get; private set; }
    }

    [Tooltip("The base stackable object. If provided, the first Stackable must land on this object to start the stack.")]
    [SerializeField]
    private Stackable stackBase;
    [Tooltip("The camera that is used to determine the current viewport.")]
    [SerializeField]
    private StackCameraController stackCameraController;

    [Tooltip("Occurs when the stack grows.")]
    public StackGrewEvent stackGrew;
    [Tooltip("Occurs when the stack shrinks.")]
    public StackShrunkEvent stackShrunk;

    private Transform transform;

    private List<StackObject> stackObjects;

    public int CurrentStackSize
    {
        get
        {
            return stackObjects != null ? stackObjects.Count : 0;
        }
    }
    public Stackable TopObject
    {
        get
        {
            return stackObjects != null && stackObjects.Count > 0 ? stackObjects[stackObjects.Count - 1].StackableReference : stackBase;
        }
    }

    /// <summary>
    /// Adds a Stackable to the top of the stack.
    /// </summary>
    public void AddObjectToTop(Stackable stackable)
    {
        if (CurrentStackSize == 0)
        {
            transform.position = stackable.transform.position;
        }

        var newGameObjectTransform = stackable.transform;
        newGameObjectTransform.parent = transform;

        newGameObjectTransform.rigidbody.isKinematic = true;

        var newStackObject = new StackObject(stackable, newGameObjectTransform.localPosition, newGameObjectTransform.localRotation, Time.timeSinceLevelLoad);
        stackObjects.Add(newStackObject);

        stackable.SendMessage("OnAddedToStack", SendMessageOptions.DontRequireReceiver);

        // fire off event
        if (stackGrew != null)
        {
            stackGrew.Invoke(CurrentStackSize, stackable);
        }
    }

    /// <summary>
    /// Removes the top Stackable GameObject and returns its reference.
    /// </summary>
    /// <returns>The top object's reference; null if there are no objects in the stack.</returns>    
    public Stackable RemoveTopObject()
    {
        if (CurrentStackSize <= 0)
        {
            return null;
        }

        var stackableReference = stackObjects[CurrentStackSize - 1].StackableReference;
        stackObjects.RemoveAt(CurrentStackSize - 1);

        if (stackableReference != null)
        {
            stackableReference.SendMessage("OnRemovedFromStack", SendMessageOptions.DontRequireReceiver);
        }

        // fire off event
        if (stackShrunk != null)
        {
            var stackables = new Stackable[] { stackableReference };
            stackShrunk.Invoke(CurrentStackSize, stackables);
        }
        
        return stackableReference;
    }

    /// <summary>
    /// Removes numberToRemove top Stackable GameObjects and their reference.
    /// </summary>
    /// <returns>Each object's reference in order of removal, top first; empty if there are no objects in the stack.</returns>
    public Stackable[] RemoveTopObjects(int numberToRemove)
    {
        // will only remove objects that are available to be removed
        if (numberToRemove > CurrentStackSize)
        {
            numberToRemove = CurrentStackSize;
        }

        var removedObjects = new List<Stackable>();
        for (int i = 0; i < numberToRemove; i++)
        {
            var stackableReference = stackObjects[CurrentStackSize - 1].StackableReference;
            stackObjects.RemoveAt(CurrentStackSize - 1);

            removedObjects.Add(stackableReference);

            if (stackableReference != null) // null once despawned offscreen
            {
                stackableReference.SendMessage("OnRemovedFromStack", SendMessageOptions.DontRequireReceiver);
            }
        }
        var removedObjectsArray = removedObjects.ToArray();

        // fire off event
        if (stackShrunk != null)
        {
            stackShrunk.Invoke(CurrentStackSize, removedObjectsArray);
        }

        return removedObjectsArray;
    }

    public void Restart()
    {
        enabled = false;

        stackObjects.Clear();
    }

    void Awake()
    {
        transform = GetComponent<Transform>();

        stackObjects = new List<StackObject>();
    }

    void Start()
    {
        if (stackBase != null)
        {
            stackBase.SendMessage("OnBecameStackBase", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    void LateUpdate()
    {
        // a very simple approach of checking whether or not the stack object should be
        // on screen; there are more comprehensive approaches as opposed to adding or
        // removing every frame
        foreach (var stackObject in stackObjects)
        {
            // object is active and onscreen; check if we should despawn it
            if (stackObject.StackableReference != null)
            {
                if (!stackCameraController.IsObjectOnScreen(transform.position + stackObject.Position))
                {
                    GameTypeController.CurrentController.ReturnObject(stackObject.StackableReference.gameObject);
                    stackObject.StackableReference = null;
                }
            }
            // object should be active but isn't; check if we should spawn it
            else
            {
                if (stackCameraController.IsObjectOnScreen(transform.position + stackObject.Position))
                {
                    stackObject.StackableReference = GameTypeController.CurrentController.GetNewObject().GetComponent<Stackable>();
                    stackObject.StackableReference.rigidbody.isKinematic = true;

                    var newGameObjectTransform = stackObject.StackableReference.transform;
                    newGameObjectTransform.parent = transform;
                    newGameObjectTransform.localPosition = stackObject.Position;
                    newGameObjectTransform.localRotation = stackObject.Rotation;
                }
            }
        }
    }
}
