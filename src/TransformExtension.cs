/*
 * Moves a transform so that its VertexSnap snap point lands on the target's VertexSnap attach
 * point, keeping the pivot's offset from that point. The overloads first set the rotation, either
 * from the target (whole or per axis) or from given local angles.
 */
using UnityEngine;

public static class TransformExtension {


    public static void AttachToPoint(this Transform trans, Transform target) {
        if (trans.GetComponent<VertexSnap>() == null || target.GetComponent<VertexSnap>() == null)
            return;
        VertexSnap transformSnap = trans.GetComponent<VertexSnap>();
        VertexSnap targetSnap = target.GetComponent<VertexSnap>();

        // Example: trans at (0,0,0) with its snap point at (1,0,0) gives offset (-1,0,0); a target
        // attach point at (5,0,0) puts trans at (4,0,0), so its snap point sits at (5,0,0).
        Vector3 offset = trans.position - transformSnap.GetSnapToPointPosition;
        Vector3 newPos = targetSnap.GetAttachPointPosition + offset;
        trans.position = newPos;
    }

    public static void AttachToPoint(this Transform trans, Transform target, bool align) {
        if (trans.GetComponent<VertexSnap>() == null || target.GetComponent<VertexSnap>() == null)
            return;
        VertexSnap transformSnap = trans.GetComponent<VertexSnap>();
        VertexSnap targetSnap = target.GetComponent<VertexSnap>();
        if (align) {
            trans.rotation = targetSnap.GetAttachRotation;
        }

        Vector3 offset = trans.position - transformSnap.GetSnapToPointPosition;
        Vector3 newPos = targetSnap.GetAttachPointPosition + offset;
        trans.position = newPos;
    }

    /// <summary>
    /// Despite the name, this also copies the chosen Euler axes from the target.
    /// </summary>
    public static void AttachToPoint(this Transform trans, Transform target, bool x, bool y, bool z) {
        AttachAndAlignToPoint(trans, target, x, y, z);
    }

    public static void AttachAndAlignToPoint(this Transform trans, Transform target) {
        trans.rotation = target.rotation;
        AttachToPoint(trans, target);
    }

    public static void AttachAndAlignToPoint(this Transform trans, Transform target, bool x, bool y, bool z) {
        Vector3 newEuler = new Vector3(x ? target.eulerAngles.x : trans.eulerAngles.x, y ? target.eulerAngles.y : trans.eulerAngles.y, z ? target.eulerAngles.z : trans.eulerAngles.z);
        trans.rotation = Quaternion.Euler(newEuler);
        AttachToPoint(trans, target);
    }
    public static void AttachAndAlignToPoint(this Transform trans, Transform target, Vector3 localEuler) {
        // The first attach applies the attach rotation, the local angles then replace it, and the
        // second attach repositions the transform for that final rotation.
        AttachToPoint(trans, target, true);
        trans.localEulerAngles = localEuler;
        AttachToPoint(trans, target);
    }

    /// <summary>
    /// Casts down from the position raised by rayHeightOffset at unlimited range; on a hit only y
    /// changes, to the hit height plus heightOffset, and otherwise nothing moves.
    /// </summary>
    public static void SetToGround(this Transform trans, float heightOffset = 0 , float rayHeightOffset = 0) {
        RaycastHit hit;
        if(Physics.Raycast(trans.position + new Vector3(0 ,rayHeightOffset, 0), Vector3.down, out hit, float.PositiveInfinity)) {
            Vector3 newPos = trans.position;
            newPos.y = hit.point.y +  heightOffset ;
            trans.position = newPos;
        }
    }


}
