using UnityEngine;

/// <summary>
/// Keeps the car model that was chosen last.
/// </summary>
public class MagicModelSystemControl : MonoBehaviour {

	public GameObject LastCar;
}
