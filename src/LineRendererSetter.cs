/*
 * Component with no members that also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LineRendererSetter : MonoBehaviour
{
    
}
