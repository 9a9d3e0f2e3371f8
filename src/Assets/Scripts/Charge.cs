/*
 * Drives a single player charge on the grid: its face and outfit sprites, animator triggers,
 * blinking, spawn and glow effects, and the coroutines that move it between cells. Moves arrive
 * through SetRowColParams, MoveBy or the two multi-position setters. Each move coroutine raises
 * the shared m_bLerping flag on Game while it runs, then writes m_row and m_col and asks Game to
 * check node reconnection, cage buttons and a win. For the red charge (m_color 1), Update measures
 * the distance to m_anchorGO every third frame, switching the child ChargeLine strands into
 * vibration or reporting a loss when the string stretches too far. ShowCells saves an index range
 * that BrightenCells and HideCells then reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Charge : MonoBehaviour {

    public GameObject m_redLine_GO;

    public Animator m_anim;

    public Sprite m_eyeHappy;
    public Sprite m_eyeBlink;
    public SpriteRenderer m_eyeRenderer;
    /// <summary>
    /// Distances in world units between the charge and its anchor: beyond 8 the string starts
    /// vibrating, beyond 10 the level is lost (see Update).
    /// </summary>
    const float VIBRATION_BEGIN_LENGTH = 8f;
    const float VIBRATION_BREAK_LENGTH = 10f;
    /// <summary>
    /// Alpha that FadeInChargeLines raises the red string to.
    /// </summary>
    const float FINAL_ALPHA = 0.59f;
    /// <summary>
    /// Peak alpha of highlighted cells, reached by BrightenCells halfway through a move.
    /// </summary>
    const float MAX_CELL_ALPHA = 0.6f;
    /// <summary>
    /// Number of path points the translator covers before the charge counts as sitting on the
    /// middle cell.
    /// </summary>
    const int TOTAL_POINTS = 1;
    /// <summary>
    /// Scale that ScaleDownCharge shrinks to and ScaleUpCharge grows back from.
    /// </summary>
    const float SHRINK_SCALE = 0.7f;
    Game m_gameScript;
    public int m_row;
    public int m_col;
    public int m_color;
    public bool m_lerp;
    public GameObject m_anchorGO;
    public Vector2 m_deltaDistance = Vector2.zero;
    public Vector2 m_targetCell = Vector2.zero;
    /// <summary>
    /// Nothing in this class sets this true; ResetCharge clears it. While it is true,
    /// MoveToDeltaPosition skips its reconnect, cage and win checks.
    /// </summary>
    public bool m_bInSemiconduction;
    public int m_deltasToCover;
    public int m_deltasCovered;
    public int m_semiconductionDir;
    /// <summary>
    /// Setting this while a multi-position move runs makes that move stop on its next frame. Every
    /// move coroutine clears it when it completes normally.
    /// </summary>
    public bool m_chargeInPushPull;
    LineRenderer m_lineRenderer;

    /// <summary>
    /// Destination cell of the move in progress, copied into m_row and m_col only when the move
    /// completes.
    /// </summary>
    public int m_targetRow;
    public int m_targetCol;

    /// <summary>
    /// True while a move coroutine runs; TriggerExcited is ignored meanwhile.
    /// </summary>
    public bool m_moving;
    /// <summary>
    /// When true, MoveToPosition skips its direction animation. The move coroutines clear it when
    /// they finish.
    /// </summary>
    public bool m_inConduction;

    public Sprite m_hat_1;
    public Sprite m_hat_2;
    public Sprite m_eye_1;
    public Sprite m_eye_2;
    public Sprite m_neck_1;
    public Sprite m_neck_2;


    /// <summary>
    /// Animator state names compared by IsPlayingSpecialAnim and IsPlayingMoveAnim.
    /// </summary>
    string m_strSpin = "anim_charge_spin";
    string m_strExcited = "anim_charge_excited";
    string m_strLeft = "anim_charge_left";
    string m_strRight = "anim_charge_right";
    string m_strUp = "anim_charge_up";
    string m_strDown = "anim_charge_down";

    /// <summary>
    /// Time.time of the last accepted excited trigger and of the last blink, both seeded in Start.
    /// </summary>
    float m_lastExcitedTimestamp;
    float m_lastEyeBlinkTImestamp;

    bool m_eyeBlinking;

    public LineRenderer[] m_listChildLineRenderers;

    public SpriteRenderer m_hairRenderer;
    public SpriteRenderer m_specsRenderer;
    public SpriteRenderer m_neckRenderer;

    public GameObject m_glowFx_GO;
    ChargeLine[] m_chargeLineScript;

    /// <summary>
    /// Tracks whether the red string is in its vibrating state, so entering and leaving vibration
    /// each happen once.
    /// </summary>
    public bool m_vibrating;
    public GameObject m_spawnFX_GO;
    
    //vibration
    float m_speedVibration = 0.15f;
    /// <summary>
    /// Speed and amplitude of the PingPong sway in UpdatePoints; the midpoint offset swings between
    /// +0.035 and -0.035.
    /// </summary>
    float m_ampVibration = 0.07f;

    /// <summary>
    /// Set by ShowCells: 1 for a row, 2 for a column.
    /// </summary>
    int m_dir;
    /// <summary>
    /// Index ranges into Game.m_listCells saved by ShowCells, so BrightenCells and HideCells touch
    /// the same cells.
    /// </summary>
    int m_cellStartCol;
    int m_cellEndCol;
    int m_cellStartRow;
    int m_cellEndRow;

    /// <summary>
    /// Clears all movement and semiconduction state, then grows the charge from SHRINK_SCALE back
    /// to full size, undoing ScaleDownCharge.
    /// </summary>
    public void ResetCharge()
    {
        m_lerp = false;
        m_inConduction = false;
        m_chargeInPushPull = false;
        m_bInSemiconduction = false;
        m_deltasToCover = 0;
        m_deltasCovered = 0;
        m_deltaDistance = Vector2.zero;
        m_targetCell = Vector2.zero;
        m_semiconductionDir = 0;

        StartCoroutine(ScaleUpCharge());
    }

    /// <summary>
    /// Reports whether layer 0 is in the spin or excited state. Direction triggers and blinks are
    /// skipped while it is, so they do not cut into those animations.
    /// </summary>
    bool IsPlayingSpecialAnim()
    {
        if (null == m_anim)
        {
            return false;
        }

        AnimatorStateInfo stateInfo = m_anim.GetCurrentAnimatorStateInfo(0);

        if (stateInfo.IsName(m_strSpin) || stateInfo.IsName(m_strExcited))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same check on layer 0 for any of the four move states.
    /// </summary>
    public bool IsPlayingMoveAnim()
    {
        if (null == m_anim)
        {
            return false;
        }

        AnimatorStateInfo stateInfo = m_anim.GetCurrentAnimatorStateInfo(0);

        if (stateInfo.IsName(m_strLeft) || stateInfo.IsName(m_strRight) || stateInfo.IsName(m_strUp) || stateInfo.IsName(m_strDown))
        {
            return true;
        }

        return false;
    }

    public bool IsAnimationTransition()
    {
        if (null != m_anim)
        {
            return m_anim.IsInTransition(0);
        }

        return false;
    }

    public void TriggerSad()
    {
        if (null == m_anim)
        {
            return;
        }

        m_anim.SetTrigger("sad");
    }

    public void TriggerSad2()
    {
        if (null == m_anim)
        {
            return;
        }

        m_anim.SetTrigger("sad_2");
    }

    public void TriggerSpin()
    {
        if (null == m_anim)
        {
            return;
        }

        m_anim.SetTrigger("spin");
    }

    public void TriggerExcited()
    {
        if (null == m_anim || m_moving)
        {
            return;
        }

        // Rate limit of at most one excited trigger every 5 seconds: a call at 12.0 after one
        // accepted at 8.0 is dropped.
        if ( (Time.time - m_lastExcitedTimestamp) < 5f)
        {
            return;
        }

        m_lastExcitedTimestamp = Time.time;
        m_anim.SetTrigger("excited");
    }

    public void TriggerShrink()
    {
        if (null == m_anim)
        {
            return;
        }

        m_anim.SetTrigger("shrink");
    }


    /// <summary>
    /// Holds the blink flag for 0.12 s; LateUpdate shows the blink sprite while the flag is set.
    /// </summary>
    private IEnumerator BlinkEye()
    {
        m_eyeBlinking = true;
        yield return new WaitForSeconds(0.12f);
        m_eyeBlinking = false;
    }

    /// <summary>
    /// Caches every ChargeLine under this object, inactive ones included, for SetLineSpeed.
    /// </summary>
    public void SetLines()
    {
        m_chargeLineScript = GetComponentsInChildren<ChargeLine>(true);       
    }
    /// <summary>
    /// Applies one scroll speed and vibration mode to all cached strands. SetLines must have run
    /// first, and Start runs it only for the red charge.
    /// </summary>
    void SetLineSpeed(float speed, bool fast)
    {
        foreach (ChargeLine item in m_chargeLineScript)
        {
            item.m_scrollSpeed = speed;
            item.ChangeVibrationSpeed(fast);
        }

    }
    public void DestroyLinesDelayed(float delay)
    {
        Invoke("DestroyLines", delay);
    }
    void DestroyLines()
    {
        Destroy(m_redLine_GO);
    }
    /// <summary>
    /// LateUpdate runs after the Animator has updated, so the eye sprite set here overrides what
    /// the animation wrote this frame.
    /// </summary>
    void LateUpdate()
    {

        if (m_eyeBlinking)
        {
            m_eyeRenderer.sprite = m_eyeBlink;
            return;
        }

        if (null != m_eyeRenderer)
        {
            // The threshold is redrawn every frame between 3 and 5 seconds, so a blink fires on
            // the first frame where the elapsed time exceeds that frame's draw.
            if ((Time.time - m_lastEyeBlinkTImestamp) > (3f + UnityEngine.Random.Range(0f, 2f)))
            {
                if (!IsPlayingSpecialAnim())
                {
                    m_lastEyeBlinkTImestamp = Time.time;
                    StartCoroutine("BlinkEye");
                }
            }

        }
    }

    /// <summary>
    /// Finds the scene object named Game; Update, the moves and SetImages all depend on this
    /// reference.
    /// </summary>
    void Awake()
    {
        m_gameScript = GameObject.Find("Game").GetComponent<Game>();
        m_anim = GetComponentInChildren<Animator>();
    }

    void Start () 
	{
        m_lastEyeBlinkTImestamp = Time.time;
        m_lastExcitedTimestamp = Time.time;
        m_lineRenderer = GetComponent<LineRenderer> ();

        SetImages();
        if (m_color == 1) // red
        {
            SetLines();
            
            StartCoroutine(FadeInChargeLines());
        }
        // The spawn effect appears 0.4 s after Start, and ShowFX then schedules the glow and the
        // cleanup.
        Invoke("ShowFX",0.4f);


    }

    void Update () 
	{
        // No string checks run once the level is won or lost, or while the continue video is
        // shown.
        if (m_gameScript.m_gameState == Game.GameState.LOST || m_gameScript.m_gameState == Game.GameState.WON || m_gameScript.m_videoContinueShown)
        {
            return;

        }

        // Only the red charge has a string, and its distance is checked only on frames divisible
        // by 3.
        if (m_color == 1 && null!=m_anchorGO && Time.frameCount%3== 0) // red
        {
            float dist  = Vector3.Distance(this.transform.position,m_anchorGO.transform.position);
            // At 9.2 units the string vibrates; at 10.5 the level is lost with the string given as
            // the cause.
            if ( dist> VIBRATION_BREAK_LENGTH)
            {
                m_gameScript.GameLost(m_color, Game.ScoreBoard_Enemy.STRING);

            }else if (dist > VIBRATION_BEGIN_LENGTH )
            {
                
                if(!m_vibrating)
                {
                    // Entering vibration: strands scroll at speed 2 and switch to three-point
                    // jitter, and the looping cable sound starts.
                    m_vibrating = true; SetLineSpeed(2f, true);

                    //play looping
                    AudioManagerIngame.Instance.PlayCableLooping();



                }

            }else if(dist <= VIBRATION_BEGIN_LENGTH)
            {
                if(m_vibrating)
                {
                    SetLineSpeed(0.38f, false);
                    // The cable loop sound is shared with nodes, so it stops only if Node is not
                    // also vibrating.
                    if (!Node.m_vibrating)
                        AudioManagerIngame.Instance.StopCableLooping();
                }
                m_vibrating = false;
            }
        }

    }




    /// <summary>
    /// Plays the string snapping. The break effect travels from the anchor to the charge over 0.8 s
    /// while every child string renderer fades from alpha 1 to 0. Then the string and the effect
    /// are destroyed.
    /// </summary>
    public IEnumerator MoveLineBreakFX()
    {
        //play sfx

        AudioManagerIngame.Instance.StopCableLooping();
        AudioManagerIngame.Instance.PlayCableBreak();

        // Spawned far off at (100,100,100) and moved on the first frame; if the anchor is null it
        // stays there.
        GameObject lineBreak_GO = (GameObject)Instantiate (Resources.Load("Prefabs/Misc/LineBreakFX"), new Vector3(100,100,100), Quaternion.identity);
        float elapsedTime = 0;
        float totalTime = 0.8f;

        Color color = Color.white;
        color.a = 1;

        Vector3 lerpPos = Vector3.zero;
        while (elapsedTime < totalTime)
        {


            if(null!=m_anchorGO)
            {
                lerpPos = Vector3.Lerp(m_anchorGO.transform.position, transform.position, (elapsedTime / totalTime));
                lerpPos.z = -1f;
                lineBreak_GO.transform.position = lerpPos;
            }
            
            elapsedTime += Time.deltaTime;

            // The clamp makes the last frame reach alpha 0 exactly.
            if (elapsedTime > totalTime)
            {
                elapsedTime = totalTime;
            }

            color.a = 1- (elapsedTime / totalTime);
            foreach(LineRenderer  line in m_listChildLineRenderers)
            {
                line.SetColors(color, color);
            }

            yield return null;
        }
        Destroy(m_redLine_GO);
        Destroy(lineBreak_GO);
    }
    /// <summary>
    /// Hides the string, waits 2 s, then raises alpha by 0.8 per second to 0.59, which takes about
    /// 0.74 s. It also fills m_listChildLineRenderers, which MoveLineBreakFX later fades.
    /// </summary>
    IEnumerator FadeInChargeLines()
    {
        //fade in lines
        m_listChildLineRenderers = gameObject.GetComponentsInChildren<LineRenderer>();
        Color color = Color.white;
        color.a = 0;
        foreach(LineRenderer line in m_listChildLineRenderers)
        {
            
            line.SetColors(color, color);
        }

        yield return new WaitForSeconds(2f);

        float alpha = 0;
        while (alpha < FINAL_ALPHA)
        {
            alpha += 0.8f*Time.deltaTime;

            if (alpha > FINAL_ALPHA)
                alpha = FINAL_ALPHA;

            color.a = alpha;
            foreach (LineRenderer line in m_listChildLineRenderers)
            {

                line.SetColors(color, color);
            }

            yield return null;
        }
    }
    
    /// <summary>
    /// Shows the spawn effect, destroys it 3 s later and turns the glow on after 1.5 s, that is 3.4
    /// s and 1.9 s after Start.
    /// </summary>
    void ShowFX()
    {
        m_spawnFX_GO.SetActive (true);
        Invoke ("DestroySpawnFX", 3f);
        Invoke("InvokeStartGLowFX", 1.5f);
    }

    void DestroySpawnFX()
    {
        Destroy(m_spawnFX_GO);

    }
    void InvokeStartGLowFX()
    {
        m_glowFx_GO.SetActive(true);
    }

    /// <summary>
    /// Starts a single-cell move. MoveToPosition is started by name, so the string StopCoroutine
    /// call can cancel a move still in progress before the new target is taken. Without lerp the
    /// charge snaps and its row and column update at once; with lerp, MoveToPosition updates them
    /// at the end.
    /// </summary>
    public void SetRowColParams(RowColParams param )
    {
        StopCoroutine("MoveToPosition");
        StopCoroutine("MoveToMultiplePositions");
        m_targetRow = param.row;
        m_targetCol = param.col;

        Vector3 mTargetPos = m_gameScript.GetPosFromRowCol(m_targetRow, m_targetCol);
        if (param.lerp == false)
        {
            transform.position = mTargetPos;
            m_row = m_targetRow;
            m_col = m_targetCol;
        }
        else
        {
            StartCoroutine("MoveToPosition" , mTargetPos);
        }
       

    }


    /// <summary>
    /// Shifts the charge by a world offset through MoveToDeltaPosition without changing m_row or
    /// m_col.
    /// </summary>
    public void MoveBy(Vector2 delta)
    {
        Vector3 targetPos = transform.position;

        targetPos.x = targetPos.x + delta.x;
        targetPos.y = targetPos.y + delta.y;
        StartCoroutine("MoveToDeltaPosition", targetPos);
    }


    /// <summary>
    /// A target cell and whether to animate the move to it.
    /// </summary>
    public class RowColParams
    {
        public int row;
        public int col;
        public bool lerp;

        public RowColParams(int row, int col , bool lerp )
        {
            this.row = row;
            this.col = col;
            this.lerp = lerp;
        }
    }

    /// <summary>
    /// The two multi-position moves differ in timing and in when the charge counts as being on the
    /// middle cell: after the first path point for the translator, after the second for the bender.
    /// </summary>
    public void SetMultiRowColParamsTranslator(MultiRowColParams param)
    {
        StartCoroutine("MoveToMultiplePositionsTranslator", param);
    }

    public void SetMultiRowColParamsBender(MultiRowColParams param)
    {
        StartCoroutine("MoveToMultiplePositionsBender", param);
    }
    /// <summary>
    /// Final cell, the middle cell passed through, and the world positions visited in order.
    /// </summary>
    public class MultiRowColParams
    {

        public int mid_row;
        public int mid_col;
        public int row;
        public int col;
        public List<Vector3> listPos;

        public MultiRowColParams(int mid_row, int mid_col,int row, int col, List<Vector3> listPos)
        {
            this.mid_row = mid_row;
            this.mid_col = mid_col;
            this.col = col;
            this.row = row;
            this.col = col;
            this.listPos = listPos;

        }
    }

    public void SetAnchor(GameObject anchorGO)
    {
        m_anchorGO = anchorGO;
    }

    /// <summary>
    /// Picks row or column from this colour's move direction on Game, then activates that line of
    /// highlight cells. m_listCells is laid out row by row with 1-based m_row and m_col. For m_row
    /// 3 and 5 columns the row is indices 10 to 14. For m_col 2 with 4 rows the column is 1, 6, 11
    /// and 16, stopping at 21. The loops stop on exact equality, so the end index must be hit
    /// exactly.
    /// </summary>
    void ShowCells()
    {
        //m_dir = 0 - n/a
        //m_dir = 1 - horizontal
        //m_dir = 2 - vertical

        if (m_color == 1)
        {
            if (m_gameScript.m_redChargeDir.x != 0)
            {
                m_dir = 1;
            }
            else
            {
                m_dir = 2;
            }
        }
        else
        {
            if (m_gameScript.m_blueChargeDir.x != 0)
            {
                m_dir = 1;
            }
            else
            {
                m_dir = 2;
            }
        }

        m_gameScript.m_cellsParent_GO.SetActive(true);
        int r = m_gameScript.MAX_ROWS;
        int c = m_gameScript.MAX_COLUMNS;

        if (m_dir == 1) //horizontal
        {
            m_cellStartCol = (m_row - 1) * c;
            m_cellEndCol = m_cellStartCol + c;
            
            for (int i = m_cellStartCol; i != m_cellEndCol; i++)
            {
                m_gameScript.m_listCells[i].SetActive(true);
            }

            
        }
        else //vertical
        {
            m_cellStartRow = m_col - 1;
            m_cellEndRow = m_cellStartRow + (r * c);

            for (int i = m_cellStartRow; i != m_cellEndRow; i += c)
            {
                m_gameScript.m_listCells[i].SetActive(true);
            }

            
        }
    }
    
    /// <summary>
    /// Turns off the cells ShowCells enabled by reading the saved range, then hides the parent.
    /// When m_dir is 0 the vertical branch runs.
    /// </summary>
    void HideCells()
    {
        if (m_dir == 1) //horizontal
        {
            for (int i = m_cellStartCol; i != m_cellEndCol; i++)
            {
                m_gameScript.m_listCells[i].SetActive(false);
            }
        }
        else //vertical
        {
            for (int i = m_cellStartRow; i != m_cellEndRow; i += m_gameScript.MAX_COLUMNS)
            {
                m_gameScript.m_listCells[i].SetActive(false);
            }
        }

        m_gameScript.m_cellsParent_GO.SetActive(false);
    }

    /// <summary>
    /// Alpha rises linearly to 0.6 at lerp 0.5 and falls back to 0 at lerp 1: lerp 0.25 gives 0.3,
    /// and 0.75 gives 1.2 * 0.25 = 0.3. Only the alpha of each highlighted cell changes.
    /// </summary>
    void BrightenCells(float lerp)
    {
        float alpha;
        if (lerp <= 0.5f)
        {
            alpha = 2 * lerp * MAX_CELL_ALPHA;
        }
        else
        {
            alpha = 1.2f * (1 - lerp);
        }

        SpriteRenderer spriteRend;
        Color c;
        if (m_dir == 1) //horizontal
        {
            for (int i = m_cellStartCol; i != m_cellEndCol; i++)
            {
                spriteRend = m_gameScript.m_listCellsRenderer[i];
                c = spriteRend.color;
                c.a = alpha;
                spriteRend.color = c;

            }
        }
        else //vertical
        {
            for (int i = m_cellStartRow; i != m_cellEndRow; i += m_gameScript.MAX_COLUMNS)
            {
                spriteRend = m_gameScript.m_listCellsRenderer[i];
                c = spriteRend.color;
                c.a = alpha;
                spriteRend.color = c;

            }
        }
    }


    /// <summary>
    /// Plays the direction animation and sideways tilt for 0.3 s without changing position, row or
    /// column.
    /// </summary>
    public IEnumerator AttemptMoveToPosition()
    {
        float rotSign = 1;
        bool vertical = false;
        Vector2 v_dirMove;
        if (m_color == 1)
        {
            v_dirMove = m_gameScript.m_redChargeDir;
        }
        else
        {
            v_dirMove = m_gameScript.m_blueChargeDir;
        }

        if (v_dirMove.x != 0)
        {
            // The tilt opposes the horizontal direction: moving right (x = 1) gives negative
            // angles.
            rotSign = -v_dirMove.x;

            if (!IsPlayingSpecialAnim())
            {
                if (v_dirMove.x == 1) //right
                {

                    m_anim.SetTrigger("right");
                }
                else  //left
                {

                    m_anim.SetTrigger("left");
                }
            }
        }
        else if (v_dirMove.y != 0)
        {
            vertical = true;
            if (!IsPlayingSpecialAnim())
            {
                if (v_dirMove.y == 1) //down
                {
                    m_anim.SetTrigger("down");
                }
                else  //up
                {
                    m_anim.SetTrigger("up");

                }
            }
        }

        m_moving = true;

        float elapsedTime = 0;
        float totalTime = 0.3f;

        float lerpValue = 0;
        while (elapsedTime < totalTime)
        {

            m_gameScript.m_bLerping = true;


            elapsedTime += Time.deltaTime;

            if (elapsedTime > totalTime)
            {
                elapsedTime = totalTime;
            }

            lerpValue = (elapsedTime / totalTime);

            if (!vertical)
            {
                float angle;
                // The tilt peaks at 10 degrees halfway and returns to 0 at the end, leaving the
                // charge upright.
                if (lerpValue <= 0.5f)
                {
                    angle = 20 * lerpValue  * rotSign;
                }
                else
                {
                    angle = 20 * (1- lerpValue) * rotSign;
                }

                transform.rotation = Quaternion.Euler(0f, 0f, angle);
            }
            
            yield return null;
        }

        m_anim.SetTrigger("idle");

        m_gameScript.m_bLerping = false;
        m_moving = false;

        if (m_chargeInPushPull)
        {
            m_chargeInPushPull = false;
        }

    }


    /// <summary>
    /// Moves to one cell in 0.3 s with an eased lerp while highlighting the row or column being
    /// crossed. On completion it sets row and column before the reconnect, cage and win checks on
    /// Game, so those checks see the new cell.
    /// </summary>
    IEnumerator MoveToPosition(Vector3 targetPos)
    {
        AudioManagerIngame.Instance.PlayChargeVoice(m_color);

        ShowCells();

        float rotSign = 1;
        bool vertical = false;
        Vector2 v_dirMove;
        if (m_color == 1)
        {
            v_dirMove = m_gameScript.m_redChargeDir;
        }
        else
        {
            v_dirMove = m_gameScript.m_blueChargeDir;
        }

        if (v_dirMove.x != 0)
        {
            rotSign = -v_dirMove.x;
            if (!m_inConduction)
            {
                if (!IsPlayingSpecialAnim())
                {
                    if (v_dirMove.x == 1) //right
                    {

                        m_anim.SetTrigger("right");
                    }
                    else  //left
                    {

                        m_anim.SetTrigger("left");
                    }
                }
            }
        }
        else if (v_dirMove.y != 0)
        {
            vertical = true;
            if (!m_inConduction)
            {
                if (!IsPlayingSpecialAnim())
                {
                    if (v_dirMove.y == 1) //down
                    {
                        m_anim.SetTrigger("down");
                    }
                    else  //up
                    {
                        m_anim.SetTrigger("up");

                    }
                }
            }
        }
        m_moving = true;

        float elapsedTime = 0;
        float totalTime = 0.3f;

        Vector3 startPos = transform.position;

        float lerpValue = 0;
        bool idleTriggered = false;
        while (elapsedTime < totalTime)
        {
            m_gameScript.m_bLerping = true;
            
            elapsedTime += Time.deltaTime;

            if (elapsedTime > totalTime)
            {
                elapsedTime = totalTime;
            }

            lerpValue = (elapsedTime / totalTime);
            // Smoothstep easing: t 0.25 gives 0.15625 and t 0.5 gives 0.5. The idle trigger fires
            // once the eased value passes halfway.
            lerpValue = lerpValue * lerpValue * (3f - 2f * lerpValue);

            if (lerpValue > 0.5f && !idleTriggered)
            {
                idleTriggered = true;
                m_anim.SetTrigger("idle");
            }

            transform.position = Vector3.Lerp(startPos, targetPos, lerpValue);

            if (!vertical)
            {
                float angle;
                if (lerpValue <= 0.5f)
                {
                    angle = 20 * lerpValue  * rotSign;
                }
                else
                {
                    angle = 20 * (1- lerpValue) * rotSign;
                }

                transform.rotation = Quaternion.Euler(0f, 0f, angle);
            }

            BrightenCells(lerpValue);


            yield return null;
        }

        m_inConduction = false;
        // If the level was lost during the move, only the cells are hidden. The coroutine ends
        // before row and column are updated and before the checks.
        if (m_gameScript.m_gameState == Game.GameState.LOST)
        {
            HideCells();
            yield break;
        }

        m_row = m_targetRow;
        m_col = m_targetCol;

        transform.position = targetPos;

        m_gameScript.m_bLerping = false;
        m_moving = false;

        m_gameScript.CheckReconnectToNode(this, m_row, m_col);
        m_gameScript.CheckButtonCagePress( this, m_row, m_col);
        m_gameScript.CheckGameWon();

        if (m_chargeInPushPull)
        {
            m_chargeInPushPull = false;
        }

        HideCells();
    }

    /// <summary>
    /// Linear 0.2 s slide to a world position. The lerp factor is computed before elapsed time
    /// advances, so the last loop frame lands short of the target and the assignment after the loop
    /// snaps it there.
    /// </summary>
    IEnumerator MoveToDeltaPosition(Vector3 targetPos)
    {

        //play sfx
        AudioManagerIngame.Instance.PlaySemiconductorSuction();

        m_moving = true;


        float elapsedTime = 0;
        float totalTime = 0.2f; 
       
        Vector3 startPos = transform.position;
        while (elapsedTime < totalTime)
        {
            m_gameScript.m_bLerping = true;

            transform.position = Vector3.Lerp(startPos, targetPos, (elapsedTime / totalTime));

            elapsedTime += Time.deltaTime;

            yield return null;
        }

        m_moving = false;
        transform.position = targetPos;
        m_gameScript.m_bLerping = false;

        if (m_chargeInPushPull)
        {
            m_chargeInPushPull = false;
        }

        //reconnect can be checked only when semiconduction is finished
        if (!m_bInSemiconduction)
        {
            m_gameScript.CheckReconnectToNode(this, m_row, m_col);
            m_gameScript.CheckButtonCagePress(this, m_row, m_col);
            m_gameScript.CheckGameWon();
        }

    }


    /// <summary>
    /// Returns -1, 0 or 1 by the sign of the number.
    /// </summary>
    int GetSign(int number)
    {
        if (number < 0)
            return -1;
        else if (number > 0)
            return 1;
        else
            return 0;
    }


    /// <summary>
    /// Follows param.listPos at 0.22 s per point. Before moving, and again on reaching the first
    /// point, it asks Game to reconnect at the current cell and disconnect at the cell one step
    /// from the middle toward the destination. For row 3 and mid_row 5, row_dir is -1 and the
    /// checked row is 4.
    /// </summary>
    IEnumerator MoveToMultiplePositionsTranslator(MultiRowColParams param)
    {
        // get the sign wrt mid
        int row_dir = GetSign(param.row - param.mid_row);
        int col_dir = GetSign(param.col - param.mid_col);

        //start moving
        m_moving = true;
        m_gameScript.CheckReconnectToNode(this, m_row, m_col);
        m_gameScript.CheckDisconnectToNode(this, param.mid_row + row_dir, param.mid_col + col_dir);

        int point = 0;




        foreach (Vector3 targetPos in param.listPos)
        {
            float elapsedTime = 0;
            float totalTime = 0.22f; 
            Vector3 startPos = transform.position;
            while (elapsedTime < totalTime)
            {
                // Each frame Game may animate nearby conductors. If this flags the charge for
                // push/pull, the path is dropped at once, without updating row and column or
                // running the completion checks.
                m_gameScript.TryAnimateCloseConductors(this.gameObject);
                if (m_chargeInPushPull)
                {
                    m_inConduction = false;
                    yield break;
                }

                m_gameScript.m_bLerping = true;

                transform.position = Vector3.Lerp(startPos, targetPos, (elapsedTime / totalTime));

                elapsedTime += Time.deltaTime;

                yield return null;
            }

            transform.position = targetPos;
            point++;

            if (point == TOTAL_POINTS)
            {
                m_row = param.mid_row;
                m_col = param.mid_col;
                m_gameScript.CheckReconnectToNode(this, m_row, m_col);
                m_gameScript.CheckDisconnectToNode(this, param.mid_row + row_dir, param.mid_col + col_dir);
            }

        }
        m_inConduction = false;
        m_anim.SetTrigger("idle");

        //done m_moving
        m_row = param.row;
        m_col = param.col;

        m_gameScript.m_bLerping = false;
        m_moving = false;

        //call rconnect and check reconnect
        m_gameScript.CheckReconnectToNode(this, m_row, m_col);
        m_gameScript.CheckButtonCagePress(this, m_row, m_col);
        m_gameScript.CheckGameWon();

        if (m_chargeInPushPull)
        {
            m_chargeInPushPull = false;
        }
    }


    /// <summary>
    /// Follows the path at 0.2 s per point with no checks before starting. The middle-cell
    /// reconnect and disconnect happen after the second point, so a list with fewer than two
    /// positions skips them.
    /// </summary>
    IEnumerator MoveToMultiplePositionsBender(MultiRowColParams param)
    {
        // get the sign wrt mid
        int row_dir = GetSign(param.row - param.mid_row);
        int col_dir = GetSign(param.col - param.mid_col);

        //start moving
        m_moving = true;

        int point = 0;
        foreach (Vector3 targetPos in param.listPos)
        {
            float elapsedTime = 0;
            float totalTime = 0.2f; 
            Vector3 startPos = transform.position;
            while (elapsedTime < totalTime)
            {
                m_gameScript.TryAnimateCloseConductors(this.gameObject);

                if (m_chargeInPushPull)
                {
                    m_inConduction = false;
                    yield break;
                }

                m_gameScript.m_bLerping = true;

                transform.position = Vector3.Lerp(startPos, targetPos, (elapsedTime / totalTime));

                elapsedTime += Time.deltaTime;

                yield return null;
            }

            transform.position = targetPos;
            point++;

            if (point == 2)
            {


                m_row = param.mid_row;
                m_col = param.mid_col;
                m_gameScript.CheckReconnectToNode(this, m_row, m_col);
                m_gameScript.CheckDisconnectToNode(this, param.mid_row + row_dir, param.mid_col + col_dir);
            }

        }

        m_anim.SetTrigger("idle");

        //resets
        m_inConduction = false;

        //done moving
        m_row = param.row;
        m_col = param.col;

        m_gameScript.m_bLerping = false;
        m_moving = false;

        //call rconnect and check reconnect
        m_gameScript.CheckReconnectToNode(this, m_row, m_col);
        m_gameScript.CheckButtonCagePress(this, m_row, m_col);
        m_gameScript.CheckGameWon();

        if (m_chargeInPushPull)
        {
            m_chargeInPushPull = false;
        }
    }

    /// <summary>
    /// Bends the charge's own LineRenderer through three points. The ends sit on the charge and the
    /// anchor, and the midpoint is pushed along the perpendicular by a PingPong value. The anchor
    /// must be set and the renderer must have at least three positions.
    /// </summary>
    void UpdatePoints()
    {
        m_lineRenderer.SetPosition(0, transform.position);
        float dist = m_ampVibration * 0.5f - Mathf.PingPong(Time.time*m_speedVibration, m_ampVibration);
        Vector3 dir = (m_anchorGO.transform.position - transform.position);

        // (-y, x) is dir rotated 90 degrees, so the sway runs across the line.
        Vector2 dirPerp = (new Vector2(-dir.y,  dir.x)).normalized* dist;

        Vector3 posMidLine = (transform.position + m_anchorGO.transform.position) * 0.5f + new Vector3(dirPerp.x, dirPerp.y,0);
        m_lineRenderer.SetPosition(1, posMidLine);

        m_lineRenderer.SetPosition(2, m_anchorGO.transform.position);

    }

    /// <summary>
    /// Loads hair, specs and neck sprites from Resources by colour and the indices stored in game
    /// progress; a red charge with hair index 2 loads Charges/Red/Hair/2. A specs or neck index of
    /// 0 skips loading and leaves the renderer's current sprite, while hair is loaded for every
    /// index.
    /// </summary>
    public void SetImages()
    {
        string animPath = "";
        int nIndex = 0;
        if (m_color == 1)
        {
            nIndex = m_gameScript.m_gameProgressScript.GetFemaleHair();
            animPath = "Charges/Red/";
        }
        else
        {
            nIndex = m_gameScript.m_gameProgressScript.GetMaleHair();
            animPath = "Charges/Blue/";
        }
        m_hairRenderer.sprite = Resources.Load<Sprite>(animPath + "Hair/" + nIndex);

        int nSpecs = 0;
        if (m_color == 1)
        {
            nSpecs = m_gameScript.m_gameProgressScript.GetFemaleEye();
        }
        else
        {
            nSpecs = m_gameScript.m_gameProgressScript.GetMaleEye();
        }
        if (nSpecs != 0)
        {
            m_specsRenderer.sprite = Resources.Load<Sprite>(animPath + "Specs/" + nSpecs);
        }
        

        int nNeck = 0;
        if (m_color == 1)
        {
            nNeck = m_gameScript.m_gameProgressScript.GetFemaleNeck();
        }
        else
        {
            nNeck = m_gameScript.m_gameProgressScript.GetMaleNeck();
        }
        if (nNeck != 0)
        {
            m_neckRenderer.sprite = Resources.Load<Sprite>(animPath + "Neck/" + nNeck);
        }
    }


    IEnumerator VibrateString() // vibrate string when its almost disconnecting from other end
    {   

        // Offsets the charge by up to 0.06 in x and y for one frame, then restores the saved
        // position.
        Vector3 nodePos = transform.position;

        Vector3 rndDelta = UnityEngine.Random.insideUnitSphere;
        rndDelta.z = 0f;

        transform.position +=  rndDelta * 0.06f;
        yield return null;

        transform.position = nodePos;
    }
    IEnumerator GameEndAnim()
    {

        // Shrinks from 1 to 0 at 2 per second, taking 0.5 s, while spinning 900 degrees per
        // second. Red and blue spin in opposite directions.
        float sign = (m_color == 1) ? -1 : 1;
        float scale = 1f;
        while (scale > 0)
        {
            scale -= 2f * Time.deltaTime;
            scale = Mathf.Max(0f, scale);
            transform.localScale = new Vector3(scale, scale, 0f);
            transform.Rotate(0f, 0f, Time.deltaTime * sign * 900);
            yield return null;
        }

        yield break;
    }

    /// <summary>
    /// Shrinks from 1 to SHRINK_SCALE at 3 per second, about 0.1 s; ScaleUpCharge reverses it over
    /// the same time.
    /// </summary>
    public IEnumerator ScaleDownCharge()
    {
        
        float scale = 1f;
        while (scale > SHRINK_SCALE)
        {
            scale -= 3f * Time.deltaTime;
            scale = Mathf.Max(SHRINK_SCALE, scale);
            transform.localScale = new Vector3(scale, scale, 0f);
            yield return null;
        }

        yield break;
    }

    public IEnumerator ScaleUpCharge()
    {

        float scale = SHRINK_SCALE;
        while (scale < 1f)
        {
            scale += 3f * Time.deltaTime;
            scale = Mathf.Min(1f, scale);
            transform.localScale = new Vector3(scale, scale, 0f);
            yield return null;
        }

        yield break;
    }
    public void GameEndTrigger()
    {
        StartCoroutine(GameEndAnim());
    }


    public void DestroyGlowFX()
    {
        Destroy(m_glowFx_GO);
    }


}
