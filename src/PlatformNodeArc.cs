/*
 * A platform segment whose curve is a circular arc about center, running from controls[0] to
 * controls[1]. Positions are slerped between the two radius vectors. Normals come from coneCenter,
 * and the length is the arc length.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlatformNodeArc : PlatformNode 
{
    public Vector3 center = new Vector3(-300, -300, 0);
    public Vector3 coneCenter = new Vector3(-600, 0, 0);

    public PlatformNodeArc()
        : base()
    {
    }

    /// <summary>
    /// Keeps the current radius and sweep angle and rebuilds center so the radius at controls[0] is
    /// perpendicular to local z. It then rotates controls[0] by that angle to find controls[1].
    /// </summary>
    public override void SetStartTangent(Vector3 worldForward, Vector3 worldUp)
    {
        Vector3 forward = controls[0] - center;
        Vector3 vec = controls[1] - center;
        float angle = Vector3.Angle(forward, vec);
        float radius = forward.magnitude;

        Vector3 axis = Vector3.forward;
        // Reduces forward to its unit part perpendicular to local z.
        Vector3.OrthoNormalize(ref axis, ref forward);

        center = controls[0] - forward * radius;

        // The rotation axis is perpendicular to both the new radius direction and local z.
        Vector3 newV = Quaternion.AngleAxis(angle, Vector3.Cross(forward, axis)) * (controls[0] - center) + center;

        controls[1] = newV;

        normals[0] = transform.InverseTransformVector(worldUp);
    }

    /// <summary>
    /// Arc length = 2πr·angle/360; radius 300 and 90° give about 471.2. Vector3.Angle is at most
    /// 180°, so longer arcs measure short.
    /// </summary>
    protected override float GetLength()
    {
        Vector3 forward = controls[0] - center;
        Vector3 vec = controls[1] - center;
        float radius = forward.magnitude;
        float angle = Vector3.Angle(forward, vec);
        return 2f * Mathf.PI * radius * angle / 360f;
    }

    protected override Vector3 CalculatePosition(float t)
    {
        return Vector3.Slerp(controls[0] - center, controls[1] - center, t) + center;
    }

    /// <summary>
    /// Projects the chord controls[1] − controls[0] onto the plane perpendicular to the radius at
    /// t, then normalizes it.
    /// </summary>
    protected override Vector3 CalculateTangent(float t)
    {
        Vector3 p = CalculatePosition(t);
        var v1 = p - center;
        var v2 = controls[1] - controls[0];

        Vector3.OrthoNormalize(ref v1, ref v2);

        return v2;
    }

    /// <summary>
    /// For each endpoint, the normal is the radius direction made perpendicular to the line from
    /// coneCenter. These are written into normals each call, replacing what SetStartTangent stored
    /// in normals[0], and then slerped by t.
    /// </summary>
    protected override Vector3 CalculateNormal(float t)
    {
        for (int i = 0; i < 2; ++i)
        {
            var forward = controls[i] - center;
            var up = controls[i] - coneCenter;
            Vector3.OrthoNormalize(ref up, ref forward);
            normals[i] = forward;
        }

        return Vector3.Slerp(normals[0], normals[1], t);
    }
}
