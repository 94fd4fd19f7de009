using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems; // for UI event detection
using UnityEngine.UI; // for combo label

/// <summary>
/// Base class for player controllers.
/// 
/// Controls the object in play in the game. Handles state changes between
/// when an object has been dropped from the crane and stacked or missed.
/// </summary>
public class PlayerController : MonoBehaviour, IRestartable
{
    [System.Serializable]
    public class PlayerControllerEvent : UnityEvent<PlayerController> { }

    [Tooltip("The crane controller for this player controller.")]
    [SerializeField]
    private CraneController craneController;
    [Tooltip("The stack controller for this player controller.")]
    [SerializeField]
    private StackController stackController;
    [SerializeField]
    private StackSwayController stackSwayController;
    [SerializeField]
    private ParticleSystem starEffect;
    [SerializeField]
    private Transform starLabelPrefab;
    [SerializeField]
    private float comboStartAccuracy;
    [SerializeField]
    private int maximumComboLevel;

    [Tooltip("Occurs when the player successfully stacks an object.")]
    public PlayerControllerEvent PlayerStacked;
    [Tooltip("Occurs when the player somehow misses the stack.")]
    public PlayerControllerEvent PlayerMissed;
    [Tooltip("Occurs when the player runs out of chances.")]
    public PlayerControllerEvent PlayerOutOfChances;

    [SerializeField]
    private AudioClip stackedAudioClip;
    [SerializeField]
    private AudioClip missedAudioClip;
    [SerializeField]
    private AudioClip loseChanceAudioClip;

    private GameObject objectInPlay;
    private int chancesRemaining;
    private int maximumChances;
    private int comboLevel;
    private int starsEarned;
    private int maximumStackSize;

    public int ChancesRemaining
    {
        get
        {
            return chancesRemaining;
        }
        set
        {
            chancesRemaining = Mathf.Clamp(value, 0, MaximumChances);
        }
    }
    /// <summary>
    /// The maximum number of times a player can miss with an object before it's game over.
    /// </summary>
    public int MaximumChances
    {
        get
        {
            return maximumChances;
        }
        set
        {
            maximumChances = Mathf.Clamp(value, 0, Int32.MaxValue);
            if (ChancesRemaining > maximumChances)
            {
                ChancesRemaining = maximumChances;
            }
        }
    }
    public int ComboLevel
    {
        get
        {
            return comboLevel;
        }
        private set
        {
            comboLevel = Mathf.Clamp(value, 0, maximumComboLevel);
        }
    }
    public int StarsEarned
    {
        get
        {
            return starsEarned;
        }
        set
        {
            starsEarned = Mathf.Clamp(value, 0, Int32.MaxValue);
        }
    }
    public int MaximumStackSize
    {
        get
        {
            return maximumStackSize;
        }
        set
        {
            maximumStackSize = Mathf.Clamp(value, 0, Int32.MaxValue);
        }
    }
    public GameObject ObjectInPlay
    {
        get
        {
            return objectInPlay;
        }
        private set
        {
            if (objectInPlay != null)
            {
                objectInPlay.SendMessage("OnResignedObjectInPlay", this, SendMessageOptions.DontRequireReceiver);
            }

            objectInPlay = value;

            if (objectInPlay != null)
            {
                objectInPlay.SendMessage("OnBecameObjectInPlay", this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public CraneController CraneController
    {
        get
        {
            return craneController;
        }
    }
    public StackController StackController
    {
        get
        {
            return stackController;
        }
    }
    public StackSwayController StackSwayController
    {
        get
        {
            return stackSwayController;
        }
    }

    public void StackableStacked(Stackable stackedObject, float accuracy)
    {
        ObjectInPlay = null;

        stackSwayController.AdjustSwayAngle(1 - accuracy);

        SoundManager.SharedInstance.PlayAudioClip(stackedAudioClip);

        // increase combo if it was accurate
        if (maximumComboLevel > 0 && accuracy >= comboStartAccuracy && StackController.CurrentStackSize > 1)
        {
            // gain a combo level
            starEffect.audio.pitch = 1 + (comboLevel * 0.05f);
            starEffect.audio.Play();
            comboLevel = Mathf.Min(comboLevel + 1, maximumComboLevel);
            starsEarned = starsEarned + comboLevel;
            starEffect.transform.position = stackedObject.transform.position;
            starEffect.Emit(15);

            // spawn text label
            var starLabel = Continue.Utilities.Pools.PoolManager.Pools["Star Labels"].Spawn().transform;
            var starLabelText = starLabel.GetComponentInChildren<Text>();
            starLabelText.text = "+" + comboLevel;
            starLabel.SetParent(StackController.transform, false);
            float labelOffsetX = 1.5f;
            if (stackedObject.transform.localPosition.x + StackController.transform.localPosition.x > 0.5f)
            {
                labelOffsetX = comboLevel < 10 ? -1.5f : -2f;
            }
            starLabel.transform.position = stackedObject.transform.position + (stackedObject.transform.right * labelOffsetX) + (stackedObject.transform.up * 0.5f);
            starLabel.transform.rotation = Quaternion.identity;
        }
        // no combo achieved
        else
        {
            comboLevel = 0;
            Continue.Utilities.Pools.PoolManager.Pools["Star Labels"].DespawnAll();
        }

        // inform the rest of the world we stacked an object
        if (PlayerStacked != null)
        {
            PlayerStacked.Invoke(this);
        }

        // only spawn a new object if we're currently enabled
        if (enabled)
        {
            SpawnObjectAndAttachToCrane();
        }
    }

    /// <param name="missedObject">The actual object that missed.</param>
    /// <param name="knockedOffObjects">Optional; objects that were knocked off for clipping the stack.</param>
    public void StackableMissedStack(Stackable missedObject, Stackable[] knockedOffObjects)
    {
        ChancesRemaining--;
        ObjectInPlay = null;

        comboLevel = 0;
        Continue.Utilities.Pools.PoolManager.Pools["Star Labels"].DespawnAll();

        stackSwayController.AdjustSwayAngle(1);

        SoundManager.SharedInstance.PlayAudioClip(missedAudioClip);
        SoundManager.SharedInstance.PlayAudioClip(loseChanceAudioClip);

        // we missed a stack
        if (PlayerMissed != null)
        {
            PlayerMissed.Invoke(this);
        }
        // we're out of chances
        if (ChancesRemaining == 0 && PlayerOutOfChances != null)
        {
            PlayerOutOfChances.Invoke(this);
        }

        // only spawn a new object if we're currently enabled
        if (enabled)
        {
            SpawnObjectAndAttachToCrane();
        }
    }

    public void Restart()
    {
        enabled = false;

        objectInPlay = null;
        starsEarned = 0;
        comboLevel = 0;

        CraneController.Restart();
        StackController.Restart();
        StackSwayController.Restart();
    }

    void Awake()
    {
        // player controllers will be disabled by default
        // something else is responsible for enabling this component
        // (e.g. a game type controller)
        enabled = false;
    }

    void OnEnable()
    {
        CraneController.enabled = true;
        StackController.enabled = true;
        StackSwayController.enabled = true;

        if (ObjectInPlay == null)
        {
            SpawnObjectAndAttachToCrane();
        }
    }

    void Update()
    {
        // triggers for device input will move the crane attached from the crane instead of clicking with the mouse
        if (EventSystem.current && Input.GetButtonDown("Drop"))
        {
            var isOverAnyObject = false;
            for (int i = -1; i < Input.touchCount; i++)
            {
                if (EventSystem.current.IsPointerOverGameObject(i))
                {
                    isOverAnyObject = true;
                    break;
                }
            }

            if (!isOverAnyObject)
            {
                CraneController.DropAttachedObject();
            }
        }
    }

    private void SpawnObjectAndAttachToCrane()
    {
        ObjectInPlay = GameTypeController.CurrentController.GetNewObject();
        CraneController.AttachObject(ObjectInPlay);
    }
}
