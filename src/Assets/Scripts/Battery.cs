using UnityEngine;
using UnityEngine.UI;

public class Battery : MonoBehaviour {

    public int m_color;             // 1 -> Red, 2 -> Blue, 3 -> Prop
    public int m_left;              // First column in range
    public int m_right;             // Last column in range
    public int m_top;               // First row in range
    public int m_bottom;            // Last row in range
    public int m_dir;               // 1 -> Horizontal push, 2 -> Vertical push
    /// <summary>
    /// Any value other than -1 shows as a number, and 0 turns the battery grey.
    /// </summary>
    public int m_volts = -1;        // Taps left: -1 -> unlimited, 0 -> dead
    public Text m_txtVolts;
    Animator m_anim;
    Game m_gameScript;

    public class BatteryParams
    {
        public float angle;
        public int left;
        public int right;
        public int top;
        public int bottom;
        public int dir;
        public int volts;

        public BatteryParams(float angle, int left, int right, int top, int bottom, int dir, int volts)
        {
            this.angle = angle;
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
            this.dir = dir;
            this.volts = volts;
        }
    }

    // Gives the battery its range, direction and volts, and turns it to face the grid
    public void SetParams(BatteryParams param)
    {
        m_left = param.left;
        m_right = param.right;
        m_top = param.top;
        m_bottom = param.bottom;
        m_dir = param.dir;
        m_volts = param.volts;

        // The angle turns the battery about the z axis, as seen on the flat grid.
        transform.eulerAngles = new Vector3(0f, 0f, param.angle);
        ShowVolts();
    }

    public void SpawnBattery()
    {
        m_anim.SetTrigger("spawn");
    }

    public void FlashBatteryMain()
    {
        m_anim.SetTrigger("flash");
    }

    public void UpdateVolts(int delta)
    {
        // Nothing here keeps volts from going below zero.
        m_volts += delta;
        ShowVolts();

        // from the level that teaches volts, the first dead battery brings the charger and a hand pointing to it
        if (0 == m_volts && null == EditorTool._instance && GameProgress.m_currentLevel >= 17
            && 0 == PlayerPrefs.GetInt(GameProgress.KEY_BATTERY_CHARGED_ONCE))
        {
            TutorialManager tutorialManager = m_gameScript.m_tutorialManager;
            tutorialManager.StartCoroutine(tutorialManager.AnimateHandToCharger(gameObject));
        }
    }

    // Extra charge will power up a dead battery
    public bool TryChargingBattery()
    {
        // Only a dead battery takes a charge; live and unlimited (-1) ones refuse.
        if (0 != m_volts)
        {
            return false;
        }

        // Volts are raised before the flag is set, so this never reaches zero and never brings the
        // hand.
        UpdateVolts(1);
        m_gameScript.m_gameProgressScript.SetBatteryChargedOnce(1);
        return true;
    }

    public void DestroyBattery()
    {
        Destroy(gameObject);
    }

    void ShowVolts()
    {
        m_txtVolts.text = (-1 == m_volts) ? "" : m_volts.ToString();
        GetComponent<SpriteRenderer>().color = (0 == m_volts) ? Color.grey : Color.white;
    }

    void Awake()
    {
        // the editor places batteries too, and has no game
        GameObject game_GO = GameObject.Find("Game");
        // With no game, m_gameScript stays null.
        if (null != game_GO)
        {
            m_gameScript = game_GO.GetComponent<Game>();
        }
        // The animator may sit on a child.
        m_anim = GetComponentInChildren<Animator>();
    }
}
