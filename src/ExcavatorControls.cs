/*
 * Drives four excavator joints each frame from four sliders. A slider above 0.5 turns its joint
 * one way, below 0.5 the other way, and exactly 0.5 holds it still. For each joint the local Euler
 * angle is read and remapped from 0–360 to −180..180. It is then checked against that joint's
 * min/max limit before a fixed per-frame step is applied. The body yaws about Y by 0.4 degrees,
 * the elbow and arm pitch about X by 0.3, and the hand by 1. The angle field is scratch space that
 * each joint block overwrites before reading.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExcavatorControls : MonoBehaviour
{
    [Header("Excavator Parts")]
    public Slider Body;
    public Transform Body_T;
    public Slider Elbow;
    public Transform Elbow_T;
    public Slider Arm;
    public Transform Arm_T;
    public Slider Hand;
    public Transform Hand_T;

    /// <summary>
    /// Limits are in degrees on the −180..180 scale produced by the remap, so negative minimums
    /// work.
    /// </summary>
    [Header("Movement Ranges")]
    public float minBody;
    public float maxBody;
    public float minElbow;
    public float maxElbow;
    public float minArm;
    public float maxArm;
    public float minHand;
    public float maxHand;

    [Header("Excavator Sound")]
    public GameObject Sound;

    public GameObject SnowParticle;
    public GameObject SnowObject;

    float angle;

    void Update()
    {
        if (Body.value > 0.5)
        {
            angle = Body_T.transform.localEulerAngles.y;
            // Example: a stored yaw of 350 becomes −10, so a limit like minBody = −30 compares
            // correctly, while 170 stays 170.
            angle = (angle > 180) ? angle - 360 : angle;

            // The limit is checked before stepping, so the joint can pass maxBody by up to one
            // step, e.g. 29.9 becomes 30.3 with a limit of 30.
            if (angle < maxBody)
            {
                // The step is a fixed amount per frame, not scaled by Time.deltaTime, so the turn
                // rate follows the frame rate.
                Body_T.localEulerAngles = Body_T.localEulerAngles + new Vector3(0, 0.4f, 0);
            }
        }
        else if (Body.value < 0.5)
        {
            angle = Body_T.transform.localEulerAngles.y;
            angle = (angle > 180) ? angle - 360 : angle;

            if (angle > minBody)
            {
                Body_T.localEulerAngles = Body_T.localEulerAngles - new Vector3(0, 0.4f, 0);
            }
        }

        if (Elbow.value > 0.5)
        {
            angle = Elbow_T.transform.localEulerAngles.x;
            // The elbow, arm and hand are read and moved on X; only the body uses Y.
            angle = (angle > 180) ? angle - 360 : angle;

            if (angle < maxElbow)
            {
                Elbow_T.localEulerAngles = Elbow_T.localEulerAngles + new Vector3(0.3f, 0, 0);
            }
        }
        else if (Elbow.value < 0.5)
        {
            angle = Elbow_T.transform.localEulerAngles.x;
            angle = (angle > 180) ? angle - 360 : angle;

            if (angle > minElbow)
            {
                Elbow_T.localEulerAngles = Elbow_T.localEulerAngles - new Vector3(0.3f, 0, 0);
            }
        }

        if (Arm.value > 0.5)
        {
            angle = Arm_T.transform.localEulerAngles.x;
            angle = (angle > 180) ? angle - 360 : angle;

            if (angle < maxArm)
            {
                Arm_T.localEulerAngles = Arm_T.localEulerAngles + new Vector3(0.3f, 0, 0);
            }
        }
        else if (Arm.value < 0.5)
        {
            angle = Arm_T.transform.localEulerAngles.x;
            angle = (angle > 180) ? angle - 360 : angle;

            if (angle > minArm)
            {
                Arm_T.localEulerAngles = Arm_T.localEulerAngles - new Vector3(0.3f, 0, 0);
            }
        }

        if (Hand.value > 0.5)
        {
            angle = Hand_T.transform.localEulerAngles.x;
            angle = (angle > 180) ? angle - 360 : angle;

            if (angle < maxHand)
            {
                // The hand moves in 1-degree steps, more than three times the elbow and arm rate.
                Hand_T.localEulerAngles = Hand_T.localEulerAngles + new Vector3(1, 0, 0);
            }
        }
        else if (Hand.value < 0.5)
        {
            angle = Hand_T.transform.localEulerAngles.x;
            angle = (angle > 180) ? angle - 360 : angle;

            if (angle > minHand)
            {
                Hand_T.localEulerAngles = Hand_T.localEulerAngles - new Vector3(1, 0, 0);
            }
        }
    }
}
