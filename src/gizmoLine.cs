/*
 * Draws a scene-view gizmo line of length lineHeight along local up; lineYDisplacement 1 puts it
 * above the pivot, -1 below.
 */
using UnityEngine;

public class gizmoLine : MonoBehaviour {
	public Color gizmosColor;
	[Range(-1f,1f)]
	public float lineYDisplacement;
	public float lineHeight=1f;
	
	void OnDrawGizmos(){
		Gizmos.color=gizmosColor;
		Gizmos.DrawLine(transform.position+transform.up*((lineHeight/2)+lineHeight*(lineYDisplacement/2)), transform.position-transform.up*((lineHeight/2)-lineHeight*(lineYDisplacement/2)));
	}
}
