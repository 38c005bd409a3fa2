// Stand-in for Vuforia, whose tracker is not rebuilt: the host says what the camera sees by setting
// a target's status, and every registered handler hears the change. Vuforia starts with the AR
// camera of a scene (its camera opens the frame after the AR camera starts) and stops when the
// scene goes. The camera's torch is recorded in the host log.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

        private readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public Status CurrentStatus { get; private set; } = Status.NOT_FOUND;

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) => handlers.Add(handler);

        /// <summary>The host: the camera now sees the target so.</summary>
        public void SetStatus(Status status)
        {
            Status previous = CurrentStatus;
            CurrentStatus = status;
            foreach (var h in handlers.ToArray()) h.OnTrackableStateChanged(previous, status);
        }
    }

    /// <summary>The AR camera's behaviour: it starts Vuforia.</summary>
    public class VuforiaBehaviour : MonoBehaviour
    {
        private IEnumerator Start()
        {
            yield return null;
            VuforiaARController.Instance.HasStarted = true;
        }
    }

    public class VuforiaARController
    {
        public static VuforiaARController Instance { get; } = new VuforiaARController();

        private VuforiaARController() => Host.SceneUnloading += () => HasStarted = false;

        public bool HasStarted { get; internal set; }
    }

    /// <summary>The AR camera's device: its torch, recorded in the host log once Vuforia has started.</summary>
    public class CameraDevice
    {
        public static CameraDevice Instance { get; } = new CameraDevice();

        /// <summary>False while the camera is not open (before Vuforia has started).</summary>
        public bool SetFlashTorchMode(bool on)
        {
            if (!VuforiaARController.Instance.HasStarted) return false;
            lock (Host.Log) Host.Log.Add("FlashTorch " + (on ? "on" : "off"));
            return true;
        }
    }
}
