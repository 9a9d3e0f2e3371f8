using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class DailyReward : MonoBehaviour {

	public GameObject m_dailyReward;
	public GameObject m_wheel;
	public GameObject m_coin;
	public Button m_btnSpin;

	// date time
	private DateTime currentDate;
	private DateTime oldDate;
	private string KEY_DATE_TIME = "date_time";
	
	public void CheckDailyReward(){
		// comparing saved time and current time
		currentDate = System.DateTime.Now;		// current date and time
		// read time from pref
		long temp = Convert.ToInt64(PlayerPrefs.GetString(KEY_DATE_TIME));	// saved date and time
		DateTime oldDate = DateTime.FromBinary(temp);						// saved DateTime Instance
		TimeSpan difference = currentDate.Subtract(oldDate);				// Time span instance
		
		// only if time is greater than 1 minute
		if (difference.TotalMinutes < 1)
			return;
		
		// set current time as date and time
		GameProgress gameProgressScript = GameObject.Find ("GameProgress").GetComponent<GameProgress> ();
		gameProgressScript.SaveCurrentDateTime ();
		
		// save 
		PlayerPrefs.Save();
		
		// enable spin
		m_btnSpin.interactable = true;
		
		// reset rotation 
		RectTransform rect = m_wheel.GetComponent<RectTransform>();
		rect.eulerAngles = new Vector3(0f, 0f, 0f);
		
		// show daily Reward
		m_dailyReward.SetActive (true);
		m_dailyReward.GetComponent<Animator> ().SetTrigger ("fade_in");
	}

	IEnumerator SpinWheel(){
		float startSpeed = UnityEngine.Random.Range(2.5f, 4.0f);
		float speed = startSpeed;
		float timeElapsed = 0.0f;
		float totalTime = 6.0f + UnityEngine.Random.Range(0.0f, 0.5f);	// 0.5s for randoms
		float dampTimeStart = 2.0f + UnityEngine.Random.Range(0.0f, 0.5f);
		RectTransform rect = m_wheel.GetComponent<RectTransform>();
		
		while(timeElapsed <= totalTime){
			timeElapsed += Time.deltaTime;
			Vector3 angle = rect.eulerAngles;
			angle.z += speed;
			rect.eulerAngles = angle;
			// damp
			if(timeElapsed >= dampTimeStart){
				speed = Mathf.Lerp(startSpeed, 0.0f, (timeElapsed - dampTimeStart) / (totalTime - dampTimeStart));
			}
			yield return null;
		}
		int rewardNum = 1;	// Default. Will not be invoked. 
		Vector3 finalAngle = rect.eulerAngles ;
		float rot = finalAngle.z;
		int coinsToAdd = 0;
		if(rot >= 270.0f && rot <= 360.0f){	rewardNum = 1;	coinsToAdd = 10;}
		if(rot >= 210.0f && rot <= 270.0f){	rewardNum = 2;	coinsToAdd = 20;}
		if(rot >= 180.0f && rot <= 210.0f){	rewardNum = 3;	coinsToAdd = 0;	}
		if(rot >=  90.0f && rot <= 180.0f){	rewardNum = 4;	coinsToAdd = 10;}
		if(rot >=  30.0f && rot <=  90.0f){	rewardNum = 5;	coinsToAdd = 20;}
		if(rot >=   0.0f && rot <=  30.0f){	rewardNum = 6;	coinsToAdd = 0;	}
		
		GameProgress gameProgressScript = GameObject.Find ("GameProgress").GetComponent<GameProgress> ();
		float delay = 0.5f;
		if (rewardNum != 3 && rewardNum != 6) {					// if not hint
			delay = 1.5f;
			StartCoroutine(AnimateCoin());
			gameProgressScript.AddTotalCoinsCollectedBy(coinsToAdd);
		}
		else{
			//additional hints
			gameProgressScript.AddHintsLeftBy(1);
			
		}
		FadeoutDailyRewardAfter (delay);
	}
	
	IEnumerator AnimateCoin(){
		m_coin.SetActive (true);
		yield return new WaitForSeconds (1.0f);
		m_coin.SetActive (false);
		
		// get the menu script
		Menu menuScript = GetComponent<Menu> ();
	}
	
	public void OnClickSpin(){
		m_btnSpin.interactable = false;
		StartCoroutine("SpinWheel");
	}
	
	public void OnClickCancel(){
		// fadeout using anim
		m_dailyReward.GetComponent<Animator>().SetTrigger("fade_out");
		DisableDailyRewardAfter (1.2f);
		StopCoroutine("SpinWheel");
	}
	
	void DisableDailyReward(){
		m_dailyReward.SetActive (false);
	}
	
	void DisableDailyRewardAfter(float delay){
		Invoke ("DisableDailyReward", delay);
	}
	
	void FadeoutDailyRewardAfter(float delay){
		Invoke ("OnClickCancel", delay);
	}
	
}
