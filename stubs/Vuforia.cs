/*
 * Stand-in for Vuforia's image target: the camera's tracker is the host, which reports each new
 * status, and every registered handler receives it with the previous one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia {
    public interface ITrackableEventHandler {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour {
        public enum Status { NO_POSE, DETECTED, TRACKED, EXTENDED_TRACKED }

        private readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
        private Status status = Status.NO_POSE;

        [SerializeField]
        private string trackableName = "";

        public string TrackableName {
            get { return trackableName; }
            set { trackableName = value; }
        }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) {
            handlers.Add(handler);
        }

        // Called by the host when the camera finds or loses the marker.
        public void reportStatus(Status newStatus) {
            Status previousStatus = status;
            status = newStatus;
            foreach (ITrackableEventHandler handler in handlers.ToArray())
                handler.OnTrackableStateChanged(previousStatus, newStatus);
        }
    }
}
