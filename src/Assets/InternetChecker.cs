public class InternetChecker : UnityEngine.MonoBehaviour {
	public static bool m_isAvailable = false;
	
	// Use this for initialization
	void Start () {
		if( UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable )
		{
			m_isAvailable = true;
		}
	}
	
	// Update is called once per frame
	public void Update () {
		
		m_isAvailable = false;
		if( UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable )
		{
			m_isAvailable = true;
		}
	}
}
