using UnityEngine;

public class Gear : GameComponent {

	public enum Direction
	{
		Left = 0,
		Right = 1
	};


	public Direction m_direction;
	
	public int m_teeth = 32;
	
	public float m_rotationSpeed = 1;
	public Vector3 m_axis = Vector3.up;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Zero teeth would divide by zero. More teeth turn more slowly, and Left gives a positive
		// angle.
		if(m_teeth == 0) return;
		
		transform.RotateAround(m_axis,(m_direction == Direction.Left ? 1 : -1 )* m_rotationSpeed * Time.deltaTime / m_teeth);
	}
}
