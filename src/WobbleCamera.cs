using UnityEngine;

/// <summary>
/// Moves and rotates the local transform by a slow random wobble plus a faster sine jiggle.
/// </summary>
public class WobbleCamera : MonoBehaviour
{
	public float jiggleSpeed 			= 10.0f;
	public Vector3 jiggleAxis			= Vector3.one;
	public float jiggleAmount 			= 1.0f;
	public float jiggleRotationAmount 	= 1.0f;
	
	public float wobbleSpeed 			= 5.0f;
	public Vector3 wobbleAmount			= new Vector3(1f, 1f, 0.1f);
	
	private Vector3 randomWobbleAmount;
	private Vector3 lastWobbleAmount;
	private Vector3 currentWobbleAmount;
	private float wobbleTime;
	
	private Vector3 currentJiggleAxis;
	private Vector3 nextJiggleAxis;
	private Vector3 lastJiggleAxis;
	private float jiggleTime;
	
	void Start()
	{
		
	}
	
	void Update()
	{
		wobbleTime += Time.deltaTime * wobbleSpeed;
		// wobbleTime runs from 0 to 1 over 1 / wobbleSpeed seconds, 0.2 s at the default speed of
		// 5.
		currentWobbleAmount = Vector3.Lerp(lastWobbleAmount, randomWobbleAmount, wobbleTime);
		
		// On arrival a new random goal is chosen and the lerp starts again from the goal just
		// reached.
		if(Vector3.Distance(currentWobbleAmount, randomWobbleAmount) < 0.01f)
		{
			lastWobbleAmount = randomWobbleAmount;
			
			wobbleTime = 0.0f;
			// Each axis lands in [-0.5, 1.5] times its amount, e.g. x in [-0.5, 1.5] for amount 1,
			// so the range is not centred on zero.
			randomWobbleAmount.x = Random.value * wobbleAmount.x * 2.0f - wobbleAmount.x / 2.0f;
			randomWobbleAmount.y = Random.value * wobbleAmount.y * 2.0f - wobbleAmount.y / 2.0f;
			randomWobbleAmount.z = Random.value * wobbleAmount.z * 2.0f - wobbleAmount.z / 2.0f;
		}
		
		jiggleTime += Time.deltaTime * jiggleSpeed;
		currentJiggleAxis =  Vector3.Lerp(lastJiggleAxis, nextJiggleAxis, jiggleTime);
		
		if(Vector3.Distance(currentJiggleAxis, nextJiggleAxis) < 0.01f)
		{
			lastJiggleAxis = nextJiggleAxis;
			
			jiggleTime = 0.0f;
			nextJiggleAxis.x = Random.value * jiggleAxis.x * 2.0f - jiggleAxis.x / 2.0f;
			nextJiggleAxis.y = Random.value * jiggleAxis.y * 2.0f - jiggleAxis.y / 2.0f;
			nextJiggleAxis.z = Random.value * jiggleAxis.z * 2.0f - jiggleAxis.z / 2.0f;
		}
		
		// Overwrites localPosition every frame, so any other offset on this transform is lost.
		transform.localPosition = currentWobbleAmount + SmallJiggle();
		transform.localRotation = SmallJiggleRotation();
	}
	
	Vector3 SmallJiggle()
	{
		return currentJiggleAxis * Mathf.Sin(Time.time * jiggleSpeed) * jiggleAmount;
	}
	
	Quaternion SmallJiggleRotation()
	{
		return Quaternion.Euler(currentJiggleAxis * Mathf.Sin(Time.time * jiggleSpeed) * jiggleRotationAmount);
	}
}
