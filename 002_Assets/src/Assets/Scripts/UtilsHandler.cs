using System;
using UnityEngine;

[Serializable]
public class UtilsHandler : MonoBehaviour
{
    public static string ReturnTimeFloatAsFormattedString(float timeAsFloat)
    {
        //doing the string output isn't working with two digits, have to intervene and add a 0
        int ms = Mathf.FloorToInt(timeAsFloat * 100) % 100; //we want to avoid a third digit to save space
        int s = Mathf.FloorToInt(timeAsFloat) % 60;
        int m = (int)(timeAsFloat * 0.016666668f); //* by the inverse, because division is more process intensive.

        return ((((((((m >= 10 ? m.ToString() : " " + m) + ":") + (s >= 10 ? s.ToString() : "0" + s)) + ".") + (ms >= 10 ? ms.ToString() : "0" + ms)))));
    }

    //Return an angle from one vector to another. Return negative if right is above, positive if right is below
    public static float GetSignedXZAngle(Vector3 vec0, Vector3 vec1)
    {
        float angleFromCross = Vector3.Angle(vec0, vec1);

        Vector3 cross = Vector3.Cross(vec0, vec1);
        if (cross.y > 0)
        {
            angleFromCross = -angleFromCross;
        }

        return angleFromCross;
    }

    public static void ToggleScreenTimeOut(bool prevent) => SetScreenTimeOut(prevent, 120);

    public static void SetScreenTimeOut(bool prevent, int delay)
    {
        if (prevent) //if prevent is true, prevent sleep
        {
            Screen.sleepTimeout = -1; //put it to -1, which prevents screen timeout
        }
        else //otherwise, enable screen timeout based on parameter
        {
            Screen.sleepTimeout = delay;
        }
    }

    public virtual void Main() { }

}
