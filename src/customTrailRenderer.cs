/*
 * Draws a trail with a LineRenderer from a fixed pool of point transforms. At start it collects
 * the points and stacks them all on this object; if none are assigned, it takes the TrailPoints
 * object's children. A coroutine then, updateRate times a second, moves the oldest point to the
 * current position, rotates it to the end of the list and sends all positions to the renderer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class customTrailRenderer : MonoBehaviour
{
    LineRenderer mLineRenderer;
    public List<Transform> linePoints;
    public float updateRate;

	// Use this for initialization
	void Start () {
        // Only an empty list triggers the lookup, which needs a scene object named TrailPoints.
        if (linePoints.Count < 1)
        {
            GameObject groupOfPoints = GameObject.Find("TrailPoints");
            linePoints = new List<Transform>();
            for (int i = 0; i < groupOfPoints.transform.childCount; i++)
            {
                linePoints.Add(groupOfPoints.transform.GetChild(i));
            }
        }
        for (int i = 0; i < linePoints.Count; i++)
        {
            // Starting every point at this object keeps the first updates from drawing lines to
            // stale positions.
            linePoints[i].position = transform.position;
        }
        mLineRenderer = GetComponent<LineRenderer>();
        // The vertex count is set once, so the list size must not change after Start.
        mLineRenderer.SetVertexCount(linePoints.Count);
        StartCoroutine(updateLinePoints());
    }

    void ArrayFirstToLast()
    {
        if(linePoints.Count > 0)
        {
            Transform firstToMove = linePoints[0];
            linePoints.RemoveAt(0);
            linePoints.Add(firstToMove);
        }
    }

    IEnumerator updateLinePoints()
    {
        while (true)
        {
            // The head of the list is the oldest point. After the rotation below it becomes the
            // last, so positions run from oldest to newest. The list needs at least one point.
            linePoints[0].position = transform.position;

            ArrayFirstToLast();

            Vector3[] newPositions = new Vector3[linePoints.Count];
            for (int i = 0; i < newPositions.Length; i++ ) {newPositions[i] = linePoints[i].position;}

            mLineRenderer.SetPositions(newPositions);
            // updateRate is a float, so 1 / updateRate gives a fractional wait; a rate of 20 waits
            // 0.05 seconds.
            yield return new WaitForSeconds(1 / updateRate); 
        }
    }
}
