using UnityEngine;
using System.Collections;

public class SemiconductorBody : MonoBehaviour
{
    public int m_type;                                                      // Type of node connection that need to shown

    // Squeezes the body and lets it spring back, as a charge is sucked in
    public IEnumerator WobbleBody()
    {
        Vector3 startScale = transform.localScale;
        Vector3 endScale = startScale + new Vector3(0.13f, -0.13f, 0f);

        float elapsedTime = 0.0f;
        float totalTime = 0.3f;
        while (elapsedTime < totalTime)
        {
            elapsedTime += Time.deltaTime;
            float lerp = Mathf.PingPong(2f * Mathf.Min(elapsedTime, totalTime) / totalTime, 1f);
            transform.localScale = Vector3.Lerp(startScale, endScale, lerp);

            yield return null;
        }

        transform.localScale = startScale;
    }
}
