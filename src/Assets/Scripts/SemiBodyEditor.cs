using UnityEngine;

public class SemiBodyEditor : MonoBehaviour
{
    public int m_type;                                                      // Type of node connection that need to shown

	// Use this for initialization
	void Start ()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {

	}
}
