/*
 * Builds waypoint lists that lead walkers and cats along a street line instead of straight to
 * their target. Start and end are each projected onto a StreetPath line by intersecting infinite
 * lines, and the path holds those corner points and then the end, never the start.
 */
using System.Collections.Generic;

using UnityEngine;

public static class PathHelper
{
    public static List<Vector3> GetSidewalkPath(Vector3 start, Vector3 end)
    {
        List<Vector3> path = new();
        // Moving toward smaller x counts as going down, which sets each leg's axis.
        bool goingDown = end.x < start.x;
        bool found;

        // Picks a street line at random on each call; int Random.Range excludes the upper bound,
        // so any index can come out.
        StreetPath streetPath = StreetManager.StreetPaths[Random.Range(0, StreetManager.StreetPaths.Length)];
        Vector3 streetDirection = streetPath.Point2Transform.position - streetPath.Point1Transform.position;
        // Zero or less puts the point on the clockwise side of the street direction from Point1,
        // which picks the axis of its leg to the street.
        bool isStartInsideStreet = Vector2.SignedAngle((Vector2)streetDirection, (Vector2)(start - streetPath.Point1Transform.position)) <= 0f;
        bool isEndInsideStreet = Vector2.SignedAngle((Vector2)streetDirection, (Vector2)(end - streetPath.Point1Transform.position)) <= 0f;

        Vector2 segmentOne = GetSidewalkIntersection(start, (Vector2)start + (goingDown && isStartInsideStreet || goingDown == false && isStartInsideStreet == false ? Vector2.down : Vector2.right), streetPath, out found);
        if (!found)
        {
            Debug.LogError($"[PathManager] No Street Point found for starting position {start}");
        }
        // When the first leg already passes the end on the travel axis, one corner where the
        // start's and end's crossing lines meet replaces both street legs.
        if ((goingDown && segmentOne.y < end.y) || (!goingDown && segmentOne.x > end.x))
        {
            Vector2 segmentIntermediate = GetLinesIntersection(start, (Vector2)start + (goingDown ? Vector2.down : Vector2.right), end, (Vector2)end + (goingDown ? Vector2.right : Vector2.down), out found);

            if (!found)
            {
                Debug.LogError("[PathManager] No Street Point found for before street");
            }

            path.Add(segmentIntermediate);
        }
        else
        {
            path.Add(segmentOne);

            Vector2 segmentThree = GetSidewalkIntersection(end, (Vector2)end + (goingDown && isEndInsideStreet || goingDown == false && isEndInsideStreet == false ? Vector2.right : Vector2.down), streetPath, out found);
            if (!found)
            {
                Debug.LogError($"[PathManager] No Street Point found for end position {end}");
            }

            path.Add(segmentThree);
        }

        path.Add(end);

        return path;
    }

    public static Vector2 GetSidewalkIntersection(Vector2 B1, Vector2 B2, StreetPath streetPath, out bool found)
    {
        Vector2 A1 = streetPath.Point1Transform.position;
        Vector2 A2 = streetPath.Point2Transform.position;

        return GetLinesIntersection(A1, A2, B1, B2, out found);
    }

    private static Vector2 GetLinesIntersection(Vector2 A1, Vector2 A2, Vector2 B1, Vector2 B2, out bool found)
    {
        // d is the cross product of both directions; zero means parallel lines with no single
        // meeting point. Example: A (0,0)-(1,1) and B (2,0)-(2,1) give d = -1, u = 2, point (2,2).
        float d = (B2.x - B1.x) * (A2.y - A1.y) - (B2.y - B1.y) * (A2.x - A1.x);

        if (d == 0)
        {
            found = false;
            return Vector2.zero;
        }

        float u = ((A1.x - B1.x) * (A2.y - A1.y) - (A1.y - B1.y) * (A2.x - A1.x)) / d;
        found = true;

        return new Vector2
        (
            B1.x + (B2.x - B1.x) * u,
            B1.y + (B2.y - B1.y) * u
        );
    }

    public static List<Vector3> GetCatPath(Vector3 start, Vector3 end)
    {
        List<Vector3> path = new();

        StreetPath streetPath = StreetManager.CatPath;
        // At 150 degrees from the x axis, this one direction projects both start and end onto the
        // cat path.
        Vector2 segmentDirection = new Vector2(-Mathf.Sqrt(3f), 1f);

        Vector2 segmentOne = GetSidewalkIntersection(start, (Vector2)start + segmentDirection, streetPath, out bool found);
        if (!found)
        {
            Debug.LogError($"[PathManager] No Street Point found for starting position {start} for cat");
        }
        path.Add(segmentOne);

        Vector2 segmentThree = GetSidewalkIntersection(end, (Vector2)end + segmentDirection, streetPath, out found);
        if (!found)
        {
            Debug.LogError($"[PathManager] No Street Point found for end position {end}");
        }

        path.Add(segmentThree);
        path.Add(end);

        return path;
    }
}
