/*
 * Holds only a balloon's colour code, set as the balloons are created.
 */
using UnityEngine;

public class Balloon : MonoBehaviour
{
    public int m_color;                                                     // 2 -> Blue, 3 -> Red, 4 -> Green
}
