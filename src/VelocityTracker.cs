using UnityEngine;

/// <summary> Measures how fast its object moves, each physics step. </summary>
public class VelocityTracker : MonoBehaviour
{
	public Vector3 velocity;
	protected Vector3 last_position;

	void Awake()
	{
		last_position = transform.position;
	}

	void FixedUpdate()
	{
		velocity = ( transform.position - last_position ) / Time.deltaTime;
		last_position = transform.position;
	}
}
