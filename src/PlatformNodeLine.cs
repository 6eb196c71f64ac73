/*
 * A platform segment that is a straight line from controls[0] to controls[1], with the normal
 * slerped between the two stored normals.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlatformNodeLine : PlatformNode
{
    public PlatformNodeLine()
        : base()
    {
    }

    public override void SetStartTangent(Vector3 worldForward, Vector3 worldUp)
    {
        // Keeps the current length and only changes direction.
        float length = Vector3.Distance(controls[0], controls[1]);

        // 뒤에 연결했을 때기준월드 기준이어야 함..
        controls[1] = controls[0] + transform.InverseTransformVector(worldForward.normalized * length);

        // Stores the start normal in local space; normals[1] is left unchanged.
        normals[0] = transform.InverseTransformVector(worldUp);
    }

    protected override Vector3 CalculatePosition(float t)
    {
        return Vector3.Lerp(controls[0], controls[1], t);
    }

    /// <summary>
    /// The tangent is the same along the whole line and is not normalized here;
    /// GetPositionAndTangent normalizes it.
    /// </summary>
    protected override Vector3 CalculateTangent(float t)
    {
        return controls[1] - controls[0];
    }

    protected override Vector3 CalculateNormal(float t)
    {
        return Vector3.Slerp(normals[0], normals[1], t);
    }

    protected override float GetLength()
    {
        return Vector3.Distance(controls[1], controls[0]);
    }
}
