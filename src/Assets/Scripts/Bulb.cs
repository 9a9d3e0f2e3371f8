using UnityEngine;

public class Bulb : MonoBehaviour
{
    public int m_row;
    public int m_col;
    ParticleSystem m_glowSteadyFX;
    public class RowColParams
    {
        public int row;
        public int col;

        public RowColParams(int row, int col)
        {
            this.row = row;
            this.col = col;
        }
    }

    // Sets the positions of the Bulb based on the row and column values
    public void SetRowColParams(RowColParams param)
    {
        m_row = param.row;
        m_col = param.col;
        Game gameScript = GameObject.Find("Game").GetComponent<Game>();
        Vector3 gPos = gameScript.GetPosFromRowCol(m_row, m_col);
        gPos.y += 0.35f;
        transform.position = gPos;
    }

    // Outside the editor, looks up the steady glow effect of the bulb
    void Start()
    {
        if ("editor" != Application.loadedLevelName)
        {
            GameObject goSteadyGlow = transform.Find("BulbSteadyGlow").gameObject;
            m_glowSteadyFX = goSteadyGlow.GetComponent<ParticleSystem>();
        }
    }

    // Enables the bulb to glow to indicate that the game has been won/lost, based on which player is sitting on the bulb
    public void GameEndGlow()
    {
        GameObject goGlow = transform.Find("BulbGlow").gameObject;
        goGlow.SetActive(true);
        m_glowSteadyFX.Play();
    }
}
