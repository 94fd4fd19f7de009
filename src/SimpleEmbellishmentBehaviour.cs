/*
 * Embellishment that only toggles its own visibility: hidden in Awake, shown by Trigger, hidden
 * again by Restart, with IsTriggered tracking the state.
 */
using UnityEngine;

public class SimpleEmbellishmentBehaviour : MonoBehaviour, IEmbellishment, IRestartable {
    [SerializeField]
    private float triggerHeight;

    public float TriggerHeight => triggerHeight;

    public bool IsTriggered { get; private set; }

    public void Trigger() {
        this.IsTriggered = true;
        this.gameObject.SetActive(true);
    }

    public void Restart() {
        this.IsTriggered = false;
        this.gameObject.SetActive(false);
    }

    private void Awake() {
        this.gameObject.SetActive(false);
    }
}
