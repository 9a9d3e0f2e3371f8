/*
 * Moves this object's particle renderer onto the named sorting layer at startup.
 */
using UnityEngine;

public class ParticleSortLayer : UnityEngine.MonoBehaviour {
	
	/// <summary>
	/// Must match a sorting layer name defined in the project.
	/// </summary>
	public string m_strLayer = "ParticleFX";
	
	// Use this for initialization
	void Start () {
		gameObject.GetComponent<ParticleSystem>().renderer.sortingLayerName = m_strLayer;
	}
}
