/*
 * Runs a daily-reward spin wheel. Every third frame, Update checks whether the player has no spins
 * left; if so, it grants one spin 1800 seconds after m_lastDate, and until then shows a countdown
 * while the wheel screen is open. The menu button opens the screen after the menu's button delay,
 * and the SpinWheel coroutine then spends a spin, animates the wheel and maps its final angle to a
 * reward. Spin, hint and charge counts are read from and written through GameProgress, and
 * UpdateDisplay refreshes the text after each change. m_spinWheelShown and m_wheelSpinning gate
 * the countdown, the spin button and cancelling.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class SpinsManager : MonoBehaviour {

	const int FIRST_SPIN_TIME = 900; // 15 mins
	const int SECOND_SPIN_TIME = 3600; // 1 hours
	const int THIRD_SPIN_TIME = 10800; // 3 hours
	const double NEXT_SPIN_INTERVAL = 1800;

	public GameObject m_exclaim_GO;
	public GameProgress m_gameProgressScript;
	DateTime m_currentDate;
	public static SpinsManager Instance { get; private set; }

	public GameObject m_spinWheelScreen_GO, m_wheel_GO;
	public bool m_wheelSpinning;
	public Text m_txtSpins, m_txtHints, m_txtVolts;
	public bool m_spinWheelShown;
	public Button m_btnCancel;
	public Menu m_menuScript;
	public Animator m_animGlowDots, m_animPointer,m_animCount,m_animBtnSpin;
	DateTime m_lastDate;
	public GameObject m_BG_GO, m_whitescreen_GO;
	public GameObject m_btnSpinMain_GO;
	public GameObject m_fxCharge1_GO,m_fxCharge2_GO,m_fxHelp_GO,m_fxSpins1_GO,m_fxSpins2_GO;
	public Text m_textTImeLeft;
	public Button m_btnSpin;

	float m_nextFreeSpinDeltaTime = 100000;
	string m_strTimeToNextSpin = "Time to next spin\n";

	/// <summary>
	/// Sets the static Instance so other scripts can reach this manager.
	/// </summary>
	void Awake()
	{
		Instance = this;


	}

	// Use this for initialization
	void Start ()
	{
		// The saved time is stored as a string holding the long produced by DateTime.ToBinary, so
		// it is parsed back to Int64 before FromBinary restores m_lastDate.
		long temp = Convert.ToInt64(PlayerPrefs.GetString(GameProgress.KEY_DATE_TIME));
		m_lastDate = DateTime.FromBinary(temp);
	}
	
	// Update is called once per frame
	void Update () {

		// set exclaim
		if(Time.frameCount%3==0)
		{
			// Spins are only refilled while the count is zero; once the count rises above zero,
			// time stops being checked until a spin brings it back to zero.
			int spinsLeft = m_gameProgressScript.GetSpinsLeft();
			if(spinsLeft == 0)
			{
				m_exclaim_GO.SetActive(false); 
				m_currentDate = DateTime.Now;
				// Time since the last spin hit zero, taken from m_lastDate, which Start loads and
				// SpinWheel resets.
				TimeSpan timeElapsed = m_currentDate.Subtract(m_lastDate);

				// add 1 spin
				if(timeElapsed.TotalSeconds >=NEXT_SPIN_INTERVAL)
				{
					// add spin
					UpdateSpinsLeftBy(1);
				}
				else if(m_spinWheelShown && !m_wheelSpinning)
				{
					// show time remaining
					m_textTImeLeft.gameObject.SetActive(true);
					// The countdown is only drawn while the wheel screen is open and idle, so it
					// does not change during a spin animation.
					UpdateTImeLeft(timeElapsed.TotalSeconds);
				}
			
			}
			else if(spinsLeft > 0 && !m_exclaim_GO.activeSelf)
			{
				// Shows the exclaim marker and re-enables spinning only once, when the marker is
				// still hidden, rather than every third frame.
				m_exclaim_GO.SetActive(true);
				m_btnSpin.interactable = true;
				m_textTImeLeft.gameObject.SetActive(false);
			}
		}

		
	}

	

	/// <summary>
	/// Formats the time left as whole hours, minutes and seconds. For example, timeElapsed 1000
	/// gives timeLeft 800, hours 0, minutes 13 (800−780 leaves 20) and seconds 20, shown as "0h :
	/// 13m : 20s".
	/// </summary>
	void UpdateTImeLeft(double timeElapsed)
	{
		double timeLeft = NEXT_SPIN_INTERVAL - timeElapsed;
		float hours = (float)timeLeft/3600;
		if(hours<1)
		{
			hours=0;
		}
		else
		{
			hours = Mathf.FloorToInt(hours); 
		}
		
		timeLeft -= (hours*3600);
		float minutes = (float)timeLeft/60;
		if(minutes<1)
		{
			minutes=0;
		}
		else
		{
			minutes = Mathf.FloorToInt(minutes);
		}
		
		timeLeft -= (minutes*60);
		float seconds = Mathf.FloorToInt((float)(timeLeft%60));
		m_textTImeLeft.text = m_strTimeToNextSpin  +hours.ToString() + "h : " + minutes.ToString() + "m : " + seconds.ToString() + "s";
	}

	/// <summary>
	/// Applies a signed change to the stored spin count and refreshes the labels only while the
	/// wheel screen is open.
	/// </summary>
	void UpdateSpinsLeftBy(int spinsToChange)
	{
		int spinsLeft = m_gameProgressScript.GetSpinsLeft();

		int newSpinsLeft = spinsLeft + spinsToChange;

		m_gameProgressScript.SetSpinsLeft(newSpinsLeft);
		if(m_spinWheelShown)
		{
			UpdateDisplay();
		}
	}

	/// <summary>
	/// Maps spin counts 0 to 3 to waits of 900, 3600, 10800 and 100000 seconds; any other count
	/// leaves m_nextFreeSpinDeltaTime unchanged.
	/// </summary>
	void SetDeltaTimeNextFreeSpin()
	{
		int spinsLeft = m_gameProgressScript.GetSpinsLeft();
		switch(spinsLeft)
		{
			case 0:
			m_nextFreeSpinDeltaTime = FIRST_SPIN_TIME;
			break;
			case 1:
			m_nextFreeSpinDeltaTime = SECOND_SPIN_TIME;
			break;
			case 2:
			m_nextFreeSpinDeltaTime = THIRD_SPIN_TIME;
			break;
			case 3:
			m_nextFreeSpinDeltaTime = 100000;
			break;
		}
	}

	

	public void OnSpinMainmenuClick()
	{
		m_menuScript.ClickCommonAction(m_btnSpinMain_GO);
		// Invoke finds the method by its string name, so renaming InvokeOnSpinMainmenuClick
		// requires changing this string too.
		Invoke("InvokeOnSpinMainmenuClick",m_menuScript.INVOKE_BUTTON_DELAY);
		m_menuScript.m_redChargeScript.SetAnim("fade_out");
		m_menuScript.m_blueChargeScript.SetAnim("fade_out");
	}

	void InvokeOnSpinMainmenuClick()
	{

		m_menuScript.m_animBottomPan.SetTrigger("out");
		UpdateDisplay();
		m_spinWheelShown = true;
		m_wheelSpinning = false;
		m_btnCancel.interactable = true;

		// The screen type is set before the whitescreen object is activated; the inline comments
		// name 1 as fade-out and 2 as fade-in.
		Whitescreen.m_screenType = 1;//FADEOUT
		m_whitescreen_GO.SetActive(true);
	}

	public void ShowSpinscreen()
	{
		m_spinWheelScreen_GO.SetActive(true);

		m_BG_GO.SetActive(false);
		StartCoroutine("AnimatePointer");

	}

	

	/// <summary>
	/// Plays a short half-speed pointer wiggle when the screen opens; SpinWheel stops it so its
	/// idle trigger cannot fire mid-spin.
	/// </summary>
	IEnumerator AnimatePointer()
	{
		m_animPointer.speed = 0.5f;
		yield return new WaitForEndOfFrame();
		m_animPointer.SetTrigger("rotate");
		yield return new WaitForSeconds(0.1f);
		m_animPointer.SetTrigger("idle");

	}

	public void OnClickSpinBtn()
	{
		if(m_wheelSpinning ==false)
		{
			StartCoroutine("SpinWheel");
		}
			
		
	}

	public void OnClickSpinCancel()
	{
		m_menuScript.ClickCommonAction(m_btnCancel.gameObject);
		Invoke("InvokeOnClickSpinCance",m_menuScript.INVOKE_BUTTON_DELAY);
	}

	public void InvokeOnClickSpinCance()
	{
		m_spinWheelShown=false;
		StopCoroutine("SpinWheel");
		Whitescreen.m_screenType = 2;//FADEIN
		m_whitescreen_GO.SetActive(true);
		m_wheelSpinning=false;
	}

	public void HideSpinscreen()
	{
		m_spinWheelScreen_GO.SetActive(false);
		
		m_BG_GO.SetActive(true);
		m_menuScript.m_animBottomPan.SetTrigger("in");
	}

	void ScheduleNotification()
	{
		int whichID = -1;
	}
	
	IEnumerator SpinWheel()
	{
		m_wheelSpinning = true;

		m_btnCancel.interactable = false;
		m_animBtnSpin.SetTrigger("press");

		/* since spins left here will become 0
			so set time to next spin before u update display
		*/
		int spinsLeft = m_gameProgressScript.GetSpinsLeft();
		
		// When this spin uses the last one, the time is saved now so Update's 1800-second
		// countdown starts from the moment spins reach zero.
		if(spinsLeft-1 == 0)
		{
			m_gameProgressScript.SaveCurrentDateTime();
			m_lastDate = DateTime.Now;
			m_btnSpin.interactable =false;
		}

		// use one spin
		UpdateSpinsLeftBy(-1);
		UpdateDisplay();
		
		// play btn click 
		AudioManagerMenu.Instance.PlaySpinBtnClick();

		// play spin wheel
		AudioManagerMenu.Instance.SetSpinWheelVolume(1);
		AudioManagerMenu.Instance.PlaySpinWheel();

		

		m_animGlowDots.SetTrigger("spin");

		


		StopCoroutine("AnimatePointer");
		m_animPointer.speed = 1f;
		m_animPointer.SetTrigger("rotate");
		// The start speed is scaled by 200 below, so the wheel first turns at 500 to 800 degrees
		// per second.
		float startSpeed = UnityEngine.Random.Range(2.5f,4f);
		float speed = startSpeed;
			
		float timeElapsed = 0.0f;
		// The spin lasts 6 to 6.5 seconds at full speed until dampTimeStart (2 to 2.5 seconds),
		// then slows linearly to zero.
		float totalTime = 6f + UnityEngine.Random.Range(0.0f,0.5f);
		float dampTimeStart = 2f + UnityEngine.Random.Range(0f,0.5f);
		RectTransform rect = m_wheel_GO.GetComponent<RectTransform>();
		float speedPointer = 1;
		while(timeElapsed <= totalTime)
		{
			timeElapsed += Time.deltaTime;
			

			Vector3 angle = rect.eulerAngles;
			angle.z -= speed * Time.deltaTime * 200;
			rect.eulerAngles = angle;
			
			if(timeElapsed>=dampTimeStart)
			{
				// Fraction of the slow-down phase that has passed, from 0 to 1. It drives wheel
				// speed and wheel volume, and the pointer's animation speed with a floor of 0.3.
				float lerp = (timeElapsed-dampTimeStart)/(totalTime-dampTimeStart);
				speed  = Mathf.Lerp(startSpeed,0,lerp);
				AudioManagerMenu.Instance.SetSpinWheelVolume(1-lerp);

				speedPointer = 1-lerp;
				speedPointer = speedPointer<=0.3f?0.3f:speedPointer;
				m_animPointer.speed = speedPointer;
			}
			
			yield return null;
		}

		m_animPointer.SetTrigger("idle");
		AudioManagerMenu.Instance.SetSpinWheelVolume(0);
		Vector3 finalAngle = rect.eulerAngles;
		float rot = finalAngle.z;
		
		// Turns the final z angle into one of twelve 30-degree sectors. For example, rot 100 gives
		// (260/30)+1 = 9.67, floored to 9, which is one yellow hint.
		int rewardNum = (int)Mathf.Floor((((360-rot)/30)+1));
		
		string strColor = string.Empty;
		int rewardAmountToAdd = 0;
		switch(rewardNum)
		{
			case 1:
			rewardAmountToAdd = 1;
			strColor = "blue";
			Fx_Spins_1();
			break;
			case 2:
			rewardAmountToAdd = 1;
			strColor = "blue";
			Fx_Hints_1();
			break;
			case 3:
			rewardAmountToAdd = 2;
			strColor = "green";
			Fx_Charge_1();
			break;
			case 4:
			rewardAmountToAdd = 2;
			strColor = "blue";
			Fx_Spins_2();
			break;
			case 5:
			rewardAmountToAdd = 1;
			strColor = "red";
			Fx_Charge_1();
			break;
			case 6:
			rewardAmountToAdd = 1;
			strColor = "green";
			Fx_Spins_1();
			break;
			case 7:
			rewardAmountToAdd = 2;
			strColor = "yellow";
			Fx_Hints_1();
			break;
			case 8:
			rewardAmountToAdd = 2;
			strColor = "red";
			Fx_Charge_2();
			break;
			case 9:
			rewardAmountToAdd = 1;
			strColor = "yellow";
			Fx_Hints_1();
			break;
			case 10:
			rewardAmountToAdd = 1;
			strColor = "blue";
			Fx_Charge_1();
			break;
			case 11:
			rewardAmountToAdd = 2;
			strColor = "green";
			Fx_Spins_2();
			break;
			case 12:
			rewardAmountToAdd = 3;
			strColor = "violet";
			Fx_Charge_2();
			break;
		}
		m_animGlowDots.SetTrigger(strColor);
		
		// Sectors 2, 7 and 9 give hints; 3, 5, 8, 10 and 12 give battery charge; every other
		// sector gives spins.
		if(rewardNum == 2 || rewardNum == 7 || rewardNum == 9)
		{
			// helps
			AudioManagerMenu.Instance.PlayPopupWindow();
			m_gameProgressScript.AddHintsLeftBy(rewardAmountToAdd);
			m_animCount.SetTrigger("hints");

		}
		else if(rewardNum == 3 || rewardNum == 5 || rewardNum == 8 || rewardNum == 10 || rewardNum == 12)
		{
			// voltage
			AudioManagerMenu.Instance.PlaySpinwheelVoltage();	
			m_gameProgressScript.AddBatteryChargerBy(rewardAmountToAdd);
			m_animCount.SetTrigger("volts");
		}
		else
		{
			// spins
			AudioManagerMenu.Instance.PlaySpinwheelCoin();
			m_gameProgressScript.AddSpinsLeftBy(rewardAmountToAdd);
		}

		UpdateDisplay();
		// Clearing the flag and re-enabling cancel last lets Update resume the countdown and
		// blocks cancelling until the reward has been applied.
		m_wheelSpinning = false;
		m_btnCancel.interactable = true;
		
	}

	/// <summary>
	/// Each Fx method shows one effect and schedules DisableAllFx after 2 seconds, which hides all
	/// five effects together.
	/// </summary>
	void Fx_Charge_1()
	{
		m_fxCharge1_GO.SetActive(true);
		Invoke("DisableAllFx",2f);
	}

	void Fx_Charge_2()
	{
		m_fxCharge2_GO.SetActive(true);
		Invoke("DisableAllFx",2f);
	}

	void Fx_Hints_1()
	{
		m_fxHelp_GO.SetActive(true);
		Invoke("DisableAllFx",2f);
	}

	void Fx_Spins_1()
	{
		m_fxSpins1_GO.SetActive(true);
		Invoke("DisableAllFx",2f);
	}

	void Fx_Spins_2()
	{
		m_fxSpins2_GO.SetActive(true);
		Invoke("DisableAllFx",2f);
	}

	void DisableAllFx()
	{
		m_fxCharge1_GO.SetActive(false);
		m_fxCharge2_GO.SetActive(false);
		m_fxHelp_GO.SetActive(false);
		m_fxSpins1_GO.SetActive(false);
		m_fxSpins2_GO.SetActive(false);
	}
	
	/// <summary>
	/// Refreshes the spin, hint and charge labels. A zero spin count disables the spin button; any
	/// other count hides the countdown text.
	/// </summary>
	void UpdateDisplay()
	{
		
		int spinsLeft = m_gameProgressScript.GetSpinsLeft();
		m_txtSpins.text = spinsLeft.ToString();

		if(spinsLeft!=0)
		{
			m_textTImeLeft.gameObject.SetActive(false);
		}
		
		
		// disable spin btn when spins are 0
		if(spinsLeft==0)
		{
			m_btnSpin.interactable = false;
		}
		
		m_txtHints.text = m_gameProgressScript.GetHintsLeft().ToString();
		m_txtVolts.text = m_gameProgressScript.GetBatteryCharger().ToString();
	}
}
