using UnityEngine;
using Vuforia;

namespace Assets.Scenes.SignCheck.Scripts.Vuforia
{
    /// <summary>
    /// Положение купюры на таргете: пока включён, сообщает, отслеживается ли таргет и наклонён ли он
    /// в пределах своего угла, и тогда красит рамку в зелёный.
    /// </summary>
    public class ImageTargetPositionChecker : MonoBehaviour
    {
        public string Name;

        public TrackableBehaviour TrackableBehaviour;

        /// <summary>
        /// Наклон таргета от лежащего ровно, в градусах
        /// </summary>
        public float MinAngle;
        public float MaxAngle;

        public Material BorderMaterial;

        /// <summary>
        /// Включён, таргет виден (TRACKED или EXTENDED_TRACKED) и наклон в пределах
        /// </summary>
        public bool IsInPosition
        {
            get
            {
                if (!isActiveAndEnabled)
                {
                    return false;
                }
                var status = TrackableBehaviour.CurrentStatus;
                float angle = Quaternion.Angle(Quaternion.identity, TrackableBehaviour.transform.localRotation);
                return (status == TrackableBehaviour.Status.TRACKED || status == TrackableBehaviour.Status.EXTENDED_TRACKED) &&
                       angle >= MinAngle && angle <= MaxAngle;
            }
        }

        private void Update()
        {
            BorderMaterial.color = IsInPosition ? Color.green : Color.white;
        }
    }
}
