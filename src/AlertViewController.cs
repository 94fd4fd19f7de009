/*
 * Shows a one-button alert. AlertMessage must be set before the view appears, because
 * ViewWillAppear copies it into the label and plays the alert sound.
 */
using Continue.UI;
using UnityEngine;
using UnityEngine.UI;

public class AlertViewController : ViewController
{
    [SerializeField]
    private Text alertMessageText;

    [SerializeField]
    private Button okButton;

    [SerializeField]
    private AudioClip alertMessageSound;

    [SerializeField]
    private AudioClip buttonClickAudioClip;

    public string AlertMessage { get; set; }

    #region ViewController implementation

    protected internal override void ViewWillAppear(bool animated)
    {
        this.alertMessageText.text = this.AlertMessage;
        SoundManager.SharedInstance.PlayAudioClip(alertMessageSound);
    }

    protected internal override void ViewDidAppear(bool animated)
    {
        // On TV devices the OK button gets focus so it can be activated without a pointer.
        if (ExtendedSystemInfo.SystemDeviceType == ExtendedSystemInfo.ExtendedDeviceType.TV)
        {
            okButton.Select();
        }
    }

    public void OnPressedOK()
    {
        DismissViewController(true, null);
        SoundManager.SharedInstance.PlayAudioClip(buttonClickAudioClip);
    }

    #endregion
}
