/*
 * Eases the object back and forth on x and y around where it was enabled; nothing moves while
 * isFixed is set, which is the default.
 */
using UnityEngine;

public class BackAndForth : MonoBehaviour
{
	public float xSpeed;
	public float ySpeed;
	public float yRange;
	public float xRange;
	private float xOrigin;
	private float yOrigin;
	public bool reverseDirection;
	public bool isFixed = true;

    // Initialization
	void OnEnable () 
	{
		xOrigin = transform.position.x;
        // Y is forced to 0.3 before yOrigin is read, so the vertical motion always centres on 0.3.
        transform.position = new Vector3(transform.position.x, 0.3f, transform.position.z);
		yOrigin = transform.position.y;
	}

    // Update is called once per frame
    void Update () 
	{
		if (!isFixed)
		{
			if (!reverseDirection)
			{
				// PingPong goes 0 to 1 and back every 2/speed seconds of Time.time; with xRange 2
				// and origin 0, a value of 0.5 gives x = 0.
				transform.position = new Vector3(Mathf.SmoothStep(xOrigin - xRange, xOrigin + xRange, Mathf.PingPong(Time.time * xSpeed, 1)), Mathf.SmoothStep(yOrigin - yRange, yOrigin + yRange, Mathf.PingPong(Time.time * ySpeed, 1)), transform.position.z);
			}
			else
			{
				transform.position = new Vector3(Mathf.SmoothStep(xOrigin + xRange, xOrigin - xRange, Mathf.PingPong(Time.time * xSpeed, 1)), Mathf.SmoothStep(yOrigin + yRange, yOrigin - yRange, Mathf.PingPong(Time.time * ySpeed, 1)), transform.position.z);
			}
		}
		
	}
}
