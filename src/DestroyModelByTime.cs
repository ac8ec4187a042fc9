/*
 * Destroys its object destroyTime seconds after Start. Disabling the object before then stops the
 * pending destruction.
 */
using UnityEngine;
using System.Collections;

public class DestroyModelByTime : MonoBehaviour {

	public float destroyTime = 2.0f;

	// Use this for initialization
	void Start () 
	{
		StartCoroutine("DestroySelf");
	}

	void OnDisable()
	{
		StopCoroutine("DestroySelf");	
	}

	IEnumerator DestroySelf()
	{
		yield return new WaitForSeconds(destroyTime);
		Object.Destroy(gameObject);
	}
}
