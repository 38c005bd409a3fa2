using UnityEngine;
using Vuforia;

/// <summary>
/// При обнаружении Таргета
/// </summary>
public class OnFindBanknote : MonoBehaviour, ITrackableEventHandler
{
    /// <summary>
    /// Trackable connection
    /// </summary>
    public TrackableBehaviour TrackableBehaviour;

    public AutoDetectSceneController AutoDetectSceneController;

    /// <summary>
    /// Тип банкноты
    /// </summary>
    public long Nominal;

    public long Modification;

    /// <summary>
    /// Сторона банкноты
    /// </summary>
    public long Side;

    // Use this for initialization
    private void Start()
    {
        // Without an assigned trackable this component never receives events.
        if (TrackableBehaviour != null)
        {
            TrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    /// <summary>
    /// Вызывается всегда при обнаружении таргета
    /// </summary>
    /// <param name="previousStatus"></param>
    /// <param name="newStatus"></param>
    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        VuforiaARController vuforiaARController = VuforiaARController.Instance;
        // Events arriving before Vuforia has started are ignored. A null instance does not block
        // them.
        if (vuforiaARController != null && !vuforiaARController.HasStarted)
        {
            return;
        }

        // Any found status reports the note. Loss statuses do nothing, so the name stays shown
        // after the note leaves view.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            AutoDetectSceneController.OnFindTarget(Nominal, Modification, Side);
        }
    }
}
