using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the target along each shape's points in turn, and again from the first after the last.
/// </summary>
public class MovesManager : MonoBehaviour
{
    [System.Serializable]
    public class Shape
    {
        // In world space.
        public List<Vector3> points = new List<Vector3>();
    }

    public List<Shape> shapes = new List<Shape>();
    // Units per second.
    public float speed = 1f;

    public static MovesManager instance;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(this);
        }
        else instance = this;
    }

    /// <summary>
    /// Shows the shape's path and puts the target on its first point; the target moves only on the
    /// frames when the exercise is playing.
    /// </summary>
    public IEnumerator FollowPath()
    {
        Transform target = GameObjectManager.instance.Target.transform;
        for (int shape = 0; ; shape = (shape + 1) % shapes.Count)
        {
            Vector3[] points = shapes[shape].points.ToArray();
            GameObjectManager.instance.LineDrawer.positionCount = points.Length;
            GameObjectManager.instance.LineDrawer.SetPositions(points);
            target.position = points[0];
            for (int i = 1; i < points.Length; i++)
            {
                while (target.position != points[i])
                {
                    if (GameLoopManager.instance.isPlaying)
                        target.position = Vector3.MoveTowards(target.position, points[i], speed * Time.deltaTime);
                    yield return null;
                }
            }
            // The target jumps to the next shape's first point.
            GameLoopManager.instance.ShapeChanged = true;
        }
    }
}
