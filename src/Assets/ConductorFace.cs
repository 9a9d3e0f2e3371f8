/*
 * An empty component with no behaviour.
 */
using UnityEngine;

public class ConductorFace : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
