/*
 * Draws a wire sphere of the set size and color at this object's position whenever the editor
 * draws gizmos.
 */
using UnityEngine;

public class GizmoPivot : MonoBehaviour
{
    public float gizmoSize = 0.75f;
    public Color gizmoColor = Color.yellow;

    private void OnDrawGizmos()
    {
        Gizmos.color = gizmoColor;
        Gizmos.DrawWireSphere(transform.position, gizmoSize);
    }

}
