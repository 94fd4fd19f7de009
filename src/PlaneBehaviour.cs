/*
 * Flies an object along a spline once triggered, easing its progress and banking it into upcoming
 * turns. Awake hides it, and Trigger sets IsTriggered and shows it. On each enable, OnEnable
 * builds a spline iterator in the spline's space and places the object. Update advances the
 * distance by speed per second until the spline length is reached, then hides the object. Restart
 * clears the trigger flag and rewinds the distance to zero.
 */
using UnityEngine;

public class PlaneBehaviour : MonoBehaviour, IEmbellishment, IRestartable {
    [SerializeField]
    private float triggerHeight;

    [SerializeField]
    private UniSplineComponent spline;
    [SerializeField]
    private float speed;
    [SerializeField]
    private Ease.Easing easeType;
    [SerializeField]
    private Transform bankingTransform;
    [SerializeField]
    private float bankingLookaheadDistance;
    [SerializeField]
    private float maximumBanking;
    [SerializeField]
    private bool shouldReportAchievement = false;

    /// <summary>
    /// Raw distance travelled, in spline length units; UpdatePosition divides it by the length to
    /// get the easing fraction.
    /// </summary>
    private float currentSplinePosition;

    private BaseSpline.SplineIterator iterator;

    public float TriggerHeight => triggerHeight;

    public bool IsTriggered { get; private set; }

    [ContextMenu("Trigger")]
    public void Trigger() {
        this.IsTriggered = true;
        this.gameObject.SetActive(true);
        if (shouldReportAchievement)
        {
            AchievementManager.SharedInstance.ReportProgress(100, AchievementManager.Achievement.DPlane);
        }
    }

    public void Restart() {
        this.IsTriggered = false;
        this.gameObject.SetActive(false);

        this.currentSplinePosition = 0f;
    }

    private void Awake() {
        this.gameObject.SetActive(false);
    }

    private void OnEnable() {
        this.iterator = spline.Spline.GetIterator();
        this.iterator.SetTransform(spline.transform);

        this.UpdatePosition();
    }

    private void Update() {
        // The last step can pass the length slightly, and the object is hidden only on the
        // following frame.
        if (currentSplinePosition < spline.Spline.Length) {
            currentSplinePosition += speed * Time.deltaTime;
            this.UpdatePosition();
        }
        else {
            this.gameObject.SetActive(false);
        }
    }

    private void UpdatePosition() {
        // For example, with length 100 and position 50, the fraction 0.5 is eased into an offset
        // between 0 and 100.
        this.iterator.SetOffset(Ease.EaseByType(this.easeType, 0f, spline.Spline.Length, currentSplinePosition / spline.Spline.Length));
        this.transform.position = this.iterator.GetPosition();
        this.transform.rotation = Quaternion.LookRotation(iterator.GetTangent(), Vector3.up);

        // calculate banking
        this.iterator.SetOffset(Ease.EaseByType(this.easeType, 0f, spline.Spline.Length, (currentSplinePosition + this.bankingLookaheadDistance) / spline.Spline.Length));
        // The iterator is resampled a lookahead distance further on, and the roll comes from how
        // far that tangent points along the current right axis: with maximumBanking 30 and a dot
        // product of 0.5, the roll is -15 degrees about forward.
        if (this.bankingTransform != null) {
            Vector3 tangent = this.iterator.GetTangent().normalized;
            float angle = this.maximumBanking * -Vector3.Dot(this.transform.right, tangent);
            this.bankingTransform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }
}
