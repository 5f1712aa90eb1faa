/*
 * Math helpers for angles and random values, plus a cached conversion from screen pixels to
 * world-panel units.
 */
using UnityEngine;

public static class Utility
{
    /// <summary>
    /// Brings an angle toward -180..180 with a single step of 360: 270 gives -90, but 600 only
    /// reaches 240.
    /// </summary>
    public static float ClampAngleWithin180(float angle)
    {
        if (angle > 180)
        {
            return angle - 360;
        }
        else if (angle < -180)
        {
            return angle + 360;
        }

        return angle;
    }

    public static Vector3 ClampAnglesWithin180(Vector3 angle)
    {
        return new Vector3(
                ClampAngleWithin180(angle.x),
                ClampAngleWithin180(angle.y),
                ClampAngleWithin180(angle.z)
            );
    }

    /// <summary>
    /// Returns a random value of either sign with magnitude between value*rateMin and value. With
    /// value 10 and rateMin 0.3, a draw of 1 becomes 3 and a draw of -2 becomes -3. A draw of
    /// exactly 0 goes positive.
    /// </summary>
    public static float RandomRangePlusMinus(float value, float rateMin)
    {
        float ret = Random.Range(-value, value);
        float min = value * rateMin;
        if (ret < 0)
            ret = Mathf.Min(ret, -min);
        else
            ret = Mathf.Max(ret, min);

        return ret;
    }

    static Vector2 scaleWorld;
    static Vector2 scaleWorldHalf;
    /// <summary>
    /// The scale is computed on the first request and then reused without recalculation.
    /// </summary>
    static bool isCalcScaleWorld = true;

    public static Vector2 GetWorldScale()
    {
        CalcWorldScale();
        return scaleWorld;
    }
    public static Vector2 GetHalfWorldScale()
    {
        CalcWorldScale();
        return scaleWorldHalf;
    }

    private static void CalcWorldScale()
    {
        if (isCalcScaleWorld)
        {
            var panel = RootPanelController.Get().GetWorldPanel();
            // Divides screen pixels by the panel's local scale: 640 pixels at scale 2 gives 320.
            scaleWorld = new Vector2((Screen.width / panel.transform.localScale.x), (Screen.height / panel.transform.localScale.y));
            scaleWorldHalf = scaleWorld * 0.5f;
            isCalcScaleWorld = false;
        }
    }

}
