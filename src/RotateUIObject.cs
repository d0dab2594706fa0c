/*
 * Orbits this object around lookTarget at a fixed distance and height offset while facing it,
 * turned by horizontal drag. Dragging sets a smoothed angular speed. Releasing sets the speed to
 * zero, so the orbit stops at once.
 */
using UnityEngine;

public class RotateUIObject : MonoBehaviour {

    public ControlType controlType;
    public Transform lookTarget;
    public float rotSpeedScalar;
    float currentSpeed;
    float radius;
    float allAngle;
    public float addY;

    /// <summary>
    /// Start forces touch control whatever the inspector set, and fixes the radius from the
    /// starting distance.
    /// </summary>
    void Start()
    {
        controlType = ControlType.touchControl;
        radius = Vector3.Distance(transform.position, lookTarget.transform.position);

    }


    void Update()
    {
        if (controlType == ControlType.mouseControl)
        {
            if (Input.GetMouseButton(0))
            {
                // Mouse X divided by deltaTime gives a rate per second. The lerp moves the speed
                // only 0.5 times deltaTime of the way, about 0.8% per frame at 60 fps.
                currentSpeed = Mathf.Lerp(currentSpeed, Input.GetAxis("Mouse X") / Time.deltaTime, 0.5f * Time.deltaTime);
                
            }
            else
                currentSpeed = 0f;
        }
        else if(controlType ==ControlType.touchControl)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    currentSpeed = Mathf.Lerp(currentSpeed, Input.GetAxis("Mouse X") / Time.deltaTime, 0.5f * Time.deltaTime);
            
                }
                else
                    currentSpeed = 0f;
            }
            else
                currentSpeed = 0f;
        }

        allAngle += currentSpeed * Time.deltaTime;

        Quaternion rotation = Quaternion.Euler(0, allAngle, 0);
        Vector3 posOffset = rotation * Vector3.forward;
        // At angle 0 the object sits radius units behind the target along minus Z, raised by addY.
        transform.position = lookTarget.transform.position - posOffset * radius + new Vector3(0 , addY , 0);
        transform.LookAt(lookTarget.transform);
    }
}
