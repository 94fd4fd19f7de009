using UnityEngine;

/// <summary>
/// While enabled, returns its object to the current game type once the stack camera no longer
/// sees it, so a sheep that leaves the screen without landing counts as a miss. Only an object
/// that falls freely is returned: one the crane or the stack holds is kinematic and stays.
/// </summary>
public sealed class DespawnWhenOffscreen : MonoBehaviour
{
    private void Update()
    {
        if (!rigidbody.isKinematic && !StackCameraController.SharedInstance.IsObjectOnScreen(transform.position))
        {
            GameTypeController.CurrentController.ReturnObject(gameObject);
        }
    }
}
