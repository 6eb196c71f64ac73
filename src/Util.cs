using UnityEngine;
using UnityEngine.SceneManagement;

public static class Util
{
    /// <summary>
    /// Moves a value to a target over a time; Update advances it by the frame's time and returns it.
    /// LINEAR moves evenly, X2 starts slowly and speeds up (the square of the elapsed fraction).
    /// </summary>
    public class Transistor
    {
        public enum Mode
        {
            LINEAR,
            X2,
        }

        private float m_from;
        protected float m_target;
        private float m_value;
        private float m_duration;
        private float m_elapsed;
        private Mode m_mode;

        public void Move(float target, float time, Mode mode)
        {
            m_from = m_value;
            m_target = target;
            m_duration = time;
            m_elapsed = 0f;
            m_mode = mode;
            if (time <= 0f)
            {
                m_value = target;
            }
        }

        public bool IsTransitioning()
        {
            return m_elapsed < m_duration;
        }

        public float Update()
        {
            if (IsTransitioning())
            {
                m_elapsed = Mathf.Min(m_elapsed + Time.deltaTime, m_duration);
                float t = m_elapsed / m_duration;
                m_value = Mathf.Lerp(m_from, m_target, m_mode == Mode.X2 ? t * t : t);
            }
            return m_value;
        }
    }

    /// <summary>
    /// True with the given chance in percent: 30 is true about three times in ten.
    /// </summary>
    public static bool CheckProbability(float percent)
    {
        return Random.Range(0f, 100f) < percent;
    }

    public static bool CheckCurrentScene(string sceneName)
    {
        return SceneManager.GetActiveScene().name == sceneName;
    }

    /// <summary>
    /// Depth-first search of the whole hierarchy under parent, inactive children included.
    /// </summary>
    public static Transform FindChildIncludingDeactivated(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindChildIncludingDeactivated(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Point of the Bezier curve through the points' world positions at t (0 = first point, 1 = last;
    /// t past 1 stays at the last point).
    /// </summary>
    public static Vector3 CalculateBezierCurve(float t, Transform[] points)
    {
        t = Mathf.Clamp01(t);
        Vector3[] p = new Vector3[points.Length];
        for (int i = 0; i < p.Length; ++i)
        {
            p[i] = points[i].position;
        }
        for (int n = p.Length - 1; n > 0; --n)
        {
            for (int i = 0; i < n; ++i)
            {
                p[i] = Vector3.Lerp(p[i], p[i + 1], t);
            }
        }
        return p[0];
    }

    public static Vector3 CalculateQuadraticBezierCurve(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        t = Mathf.Clamp01(t);
        float u = 1f - t;
        return u * u * p0 + 2f * u * t * p1 + t * t * p2;
    }
}
