using Continue.Utilities;
using UnityEngine;

/// <summary>
/// Moving MonoBehaviour that attempts to maintain a certain viewport positon
/// for an ObjectStack.
/// 
/// Will interpolate between positions and will move vertically and horizontally 
/// in iterations in response to an object landing on an ObjectStack.
/// </summary>
[RequireComponent(typeof(Camera))]
public sealed class StackCameraController : MonoBehaviour
{
    [SerializeField]
    private float minimumHeight;
    [SerializeField]
    private float stackHeightOffset;
    [SerializeField]
    private float smoothTime;

    [SerializeField]
    [Tooltip("The rect that is used to determine if a stack object is currently on screen.")]
    private Rect stackViewportRect;

    private Transform transform;
    private new Camera camera;

    private Vector3 velocity; // velocit of our camera; used by SmoothDamp
    private Vector3 target; // target position to maintain

    public static StackCameraController SharedInstance
    {
        get
        {
            return SingletonMonoBehaviour<StackCameraController>.Instance;
        }
    }

    public bool IsObjectOnScreen(Vector3 position)
    {
        Vector2 viewportPosition = camera.WorldToViewportPoint(position);

        return stackViewportRect.Contains(viewportPosition);
    }

    void Awake()
    {
        transform = GetComponent<Transform>();
        camera = GetComponent<Camera>();
    }

    void Update()
    {
        // no game controller has been set yet
        if (GameTypeController.CurrentController == null)
        {
            return;
        }

        target = transform.position;
        target.y = GameTypeController.CurrentController.HighestStackHeight + stackHeightOffset;
        if (target.y < minimumHeight)
        {
            target.y = minimumHeight;
        }
        transform.position = Vector3.SmoothDamp(transform.position, target, ref velocity, smoothTime);
    }
}
