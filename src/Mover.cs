/*
 * Bobs the object around its starting local position and rocks its z rotation, advancing time by a
 * fixed 0.03 s per tick.
 */
using UnityEngine;

public class Mover : MonoBehaviour 
{
	public						float											f_moveSpeed										= 1.0f;
	public						float											f_moveAmplitude									= 0.1f;
	public						float											f_rotateSpeed									= 1.5f;
	public						float											f_rotateAmplitude								= 10.0f;
	private						float											f_time;
	private						Transform										tr_this;
	private						Vector3											v_startPos;
	
	
	
	
	
	void Awake()
	{
		tr_this = transform;
	}

	void Start()
	{
		v_startPos = tr_this.localPosition;
		InvokeRepeating("Actor", 0.03f, 0.03f);
	}
	
	private void Actor()
	{
		f_time += 0.03f;
		// With the defaults the offset moves ±0.1 units over about 2 s and the tilt ±10 degrees
		// over about 4.2 s.
		tr_this.localPosition = v_startPos + new Vector3(0f, Mathf.Sin(3.14f * f_time * f_moveSpeed), 0f) * f_moveAmplitude;
		tr_this.eulerAngles = new Vector3(0f, 0f, Mathf.Sin(f_rotateSpeed * f_time)) * f_rotateAmplitude;
	}
}
