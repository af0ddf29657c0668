/*
 * A path of points in the XY plane, built either by sampling a parametric curve at evenly spaced
 * angles over one turn or as a fixed square.
 */
using UnityEngine;

public struct Shape
{
    public Vector3[] path;

    public Shape(Vector3[] path)
    {
        this.path = path;
    }

    public static Shape MakeCircle(int steps, float angle = 0)
    {
        Vector3[] path = new Vector3[steps];
        // With steps 4 from angle 0, the points come out near (1,0), (0,1), (-1,0) and (0,-1).
        // With steps 0 the loop never runs and the path is empty.
        float step = Mathf.PI*2/steps;
        for(int i = 0; i < steps; ++i)
        {
            path[i] = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f);
            // The angle wraps to 0 only after reaching 2π, so a nonzero start rotates where the
            // sequence begins.
            angle = angle < Mathf.PI*2 ? angle + step : 0f;
        }
        return new Shape(path);
    }

    public static Shape MakeLemniscate(int steps, float angle = 0)
    {
        Vector3[] path = new Vector3[steps];
        float step = Mathf.PI*2/steps;
        for(int i = 0; i < steps; ++i)
        {
            // Halving sin(2t) traces a figure-eight that is as wide as the circle but half as
            // tall.
            path[i] = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle*2)/2f, 0f);
            angle = angle < Mathf.PI*2 ? angle + step : 0f;
        }
        return new Shape(path);
    }

    public static Shape MakeWattsCurve(int steps)
    {
        Vector3[] path = new Vector3[steps];
        // Starts at one step instead of 0, so the first point is at angle 2π/steps.
        float step = Mathf.PI*2/steps, angle = step;
        for(int i = 0; i < steps; ++i)
        {
            path[i] = new Vector3(Mathf.Cos(angle+Mathf.Cos(angle)), Mathf.Sin(angle+Mathf.Sin(angle)), 0f);
            angle = angle < Mathf.PI*2 ? angle + step : 0f;
        }
        return new Shape(path);
    }

    public static Shape square
    {
        get
        {
            // Corners run clockwise from the top left.
            return new Shape(
                new Vector3[] 
                { 
                    new Vector3(-1f, 1f, 0f), new Vector3(1f, 1f, 0f),
                    new Vector3(1f, -1f, 0f), new Vector3(-1f, -1f, 0f)
                }
            );
        } 
    }
}
