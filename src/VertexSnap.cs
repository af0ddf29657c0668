/*
 * Holds a pair of transforms, one to be attached and one it snaps to, and exposes their positions
 * and rotations so other code can align the two. VertexSnapInfo is a serializable struct, so the
 * setters build a new struct with one transform changed and store it whole.
 */
using UnityEngine;

/// <summary>
/// Alows you to attach transform points
/// </summary>
public class VertexSnap : MonoBehaviour {

    /// <summary>
    /// The serialized pair, set in the Inspector; SnapInfo reads and writes it whole.
    /// </summary>
    [SerializeField] VertexSnapInfo vertexesInfo;

    public VertexSnapInfo SnapInfo {
        get
        {
            return vertexesInfo;
        }
        set
        {
            vertexesInfo = value;
        }
    }

    /// <summary>
    /// Set's the snaping point
    /// </summary>
    /// <param name="point">Point to which snap will be set</param>
    public void SetSnapTo(Transform point)
    {
        // SnapInfo returns a copy of the struct, so setting a field on it would leave the stored
        // pair unchanged; a new pair is built instead, keeping the current attached transform.
        SnapInfo = new VertexSnapInfo(SnapInfo.snapWithPoint, point);
    }

    /// <summary>
    /// Set's transform which will snaped
    /// </summary>
    /// <param name="point">Point with which snap will be set</param>
    public void SetSnapWith(Transform point) {
        // Same rebuild, keeping the current snap-to transform.
        SnapInfo = new VertexSnapInfo(point, SnapInfo.snapToPoint);
    }

    /// <summary>
    /// These read positions and rotations when called, so they follow the transforms as they move;
    /// an unassigned transform makes them throw.
    /// </summary>
    public Vector3 GetAttachPointPosition { get { return vertexesInfo.GetAttachPointPosition; } }
    public Vector3 GetSnapToPointPosition { get { return vertexesInfo.GetSnapToPointPosition; } }
    public Quaternion GetSnapToPointRotation { get { return vertexesInfo.GetSnapToRotation; } }
    public Quaternion GetAttachRotation { get { return vertexesInfo.GetAttachRotation; } }
    public Transform GetSnapToPoint() { return SnapInfo.GetSnapToPoint(); }
    public Transform GetSnapWithPoint() { return SnapInfo.GetSnapWithPoint(); }

    [System.Serializable]
    public struct VertexSnapInfo
    {
        [SerializeField] Transform SnapWithPoint;
        [SerializeField] Transform SnapToPoint;

        public VertexSnapInfo(Transform snapWithPoint, Transform snapToPoint)
        {
            SnapWithPoint = snapWithPoint;
            SnapToPoint = snapToPoint;
        }

        /// <summary>
        /// These setters change only the struct instance they are called on, so when used through
        /// SnapInfo they would change a copy.
        /// </summary>
        public Transform snapWithPoint { get { return SnapWithPoint; } set { SnapWithPoint = value; } }
        public Transform snapToPoint { get { return SnapToPoint; } set { SnapToPoint = value; } }
        public Vector3 GetAttachPointPosition { get { return SnapWithPoint.position; } }
        public Vector3 GetSnapToPointPosition { get { return SnapToPoint.position; } }
        public Quaternion GetAttachRotation { get { return SnapWithPoint.rotation; } }
        public Quaternion GetSnapToRotation { get { return SnapToPoint.rotation; } }
        public Transform GetSnapWithPoint() { return snapWithPoint; }
        public Transform GetSnapToPoint() { return snapToPoint; }
    }
}
