using UnityEngine;

/// <summary>
/// Each frame, a live particle system met in the loop keeps the object for that frame. In the
/// first frame with none alive, the object is destroyed.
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
		}
		
		Object.Destroy(transform.gameObject);
	}
}
