/*
 * Enabling this component makes TimeDelayEventSystem entry 1 respond to colliders and shows
 * texture 0. Disabling it reverses both, restoring entry 0 and texture 1.
 */
using UnityEngine;

public class CarSwitch : MonoBehaviour {

	public Texture[] showTexs;
	public MagicModelSystem m_MagicModelSystem;
	public Transform m_ShowTex;

	void OnEnable()
	{
		m_MagicModelSystem.TimeDelayEventSystem [0].IsTriggerOnCollider = false;
		m_MagicModelSystem.TimeDelayEventSystem [1].IsTriggerOnCollider = true;
		m_ShowTex.GetComponent<Renderer> ().material.mainTexture = showTexs [0];
	}

	void OnDisable()
	{
		m_MagicModelSystem.TimeDelayEventSystem [0].IsTriggerOnCollider = true;
		m_MagicModelSystem.TimeDelayEventSystem [1].IsTriggerOnCollider = false;
		m_ShowTex.GetComponent<Renderer> ().material.mainTexture = showTexs [1];
	}
}
