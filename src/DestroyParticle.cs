using UnityEngine;

/// <summary>
/// Each frame, a live particle system met in the loop keeps the object for that frame. With no
/// child particle systems it is never destroyed.
/// </summary>
public class DestroyParticle : MonoBehaviour {
	
	private ParticleSystem[] particles;
	
	// Use this for initialization
	void Start () 
	{
		particles = transform.GetComponentsInChildren<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		foreach(ParticleSystem ps in particles)
		{
			if(ps.IsAlive())
			{
				
				return;
			}
			
			Object.Destroy(transform.gameObject);
		}		
	}
}
