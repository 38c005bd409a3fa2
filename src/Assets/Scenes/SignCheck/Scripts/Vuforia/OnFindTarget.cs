using UnityEngine;
using Vuforia;

namespace Assets.Scenes.SignCheck.Scripts.Vuforia
{
    /// <summary>
    /// Сообщает, виден ли таргет: слушает свой TrackableBehaviour
    /// </summary>
    public class OnFindTarget : MonoBehaviour, ITrackableEventHandler
    {
        public TrackableBehaviour TrackableBehaviour;

        /// <summary>
        /// Таргет найден (DETECTED, TRACKED, EXTENDED_TRACKED) и не потерян с тех пор
        /// </summary>
        public bool IsFound { get; private set; }

        private void Start()
        {
            TrackableBehaviour.RegisterTrackableEventHandler(this);
        }

        public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
        {
            // Как в OnFindBanknote: до запуска Vuforia события не слушаются
            if (!VuforiaARController.Instance.HasStarted)
            {
                return;
            }
            IsFound = newStatus == TrackableBehaviour.Status.DETECTED ||
                      newStatus == TrackableBehaviour.Status.TRACKED ||
                      newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED;
        }
    }
}
