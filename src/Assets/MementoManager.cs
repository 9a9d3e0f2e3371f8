/*
 * Runs the memento screen on the menu, where mementos are unlocked by game progress. Opening is
 * two-stage: the button click runs the shared click action, then after `INVOKE_BUTTON_DELAY` it
 * hands off to `Whitescreen` with a screen type. `ShowMementoScreen` and `HideMementoScreen` swap
 * the memento panel with the location background or the level-selection animation, depending on
 * `m_menuScript.m_pageType`. Clicking an unlocked icon loads its full-size sprite into an animated
 * overlay, and a later click fades that overlay out.
 */
using UnityEngine.UI;

public class MementoManager : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject m_mementoScreen_GO = null;
    public GameProgress m_gameProgressScript = null;
    public UnityEngine.GameObject m_mementoFull_GO = null;
		
		public Menu m_menuScript = null;
		public UnityEngine.GameObject m_whitescreen_GO = null;
		public UnityEngine.GameObject m_BG_GO = null;

    private UnityEngine.Animator m_animMementoFull = null;

	public UnityEngine.GameObject m_btnMemento_GO = null;
	public UnityEngine.GameObject m_btnMementoBack_GO = null;
	public UnityEngine.GameObject m_exclaim_GO = null;
    public bool m_isVisible = false;
    public Text m_txtTrophies = null;

    /// <summary>
    /// Assigned in `Awake`; if several instances exist, the last one to wake wins.
    /// </summary>
    public static MementoManager Instance { get; private set;}

	/// <summary>
	/// Only ever turns the exclamation mark on; it is cleared in `InvokeOnClickMementoButton`.
	/// </summary>
	public void CheckMementoExclaim()
	{
		if( GameProgress.m_achievementDone )
		{
			m_exclaim_GO.SetActive( true );
			return;
		}
	}
		
	void Awake()
	{
		Instance = this;	
	}

	void Start()
	{
		CheckMementoExclaim();
	}

	public void OnClickMementoButton()
	{
		m_menuScript.ClickCommonAction( m_btnMemento_GO );
		// The screen switch is delayed by name through `Invoke`, so renaming that method silently
		// breaks opening.
		Invoke( "InvokeOnClickMementoButton", m_menuScript.INVOKE_BUTTON_DELAY );

		//HACK:turn off foreground FX immediately
		m_menuScript.SetLocUIFX_OFF();

		int total = m_gameProgressScript.GetTotalTrophiesCollected();
		// Shows the trophy count against a fixed total, for example "12/60".
		m_txtTrophies.text = total.ToString() + "/60";
	}

	private void InvokeOnClickMementoButton()
	{
		// `Whitescreen` reads this static type when it is activated, so the type must be set
		// before `SetActive`; the back path uses 4.
		Whitescreen.m_screenType = 3;
		m_whitescreen_GO.SetActive( true );
		
		m_menuScript.m_animLocBottomPan.SetTrigger( "out" );	

		//if there's an exclamation mark, make it go away
		m_exclaim_GO.SetActive( false );
		// Clears the static flag, so `CheckMementoExclaim` will not show the mark again until the
		// flag is set elsewhere.
		GameProgress.m_achievementDone = false;
	}

    public void ShowMementoScreen()
    {   
    	m_isVisible = true;
		m_mementoScreen_GO.SetActive( true );
        m_mementoFull_GO.SetActive(false);
				
				if( m_menuScript.m_pageType == Menu.PAGE_TYPE.LOCATION_SELECTION )
				{
					m_BG_GO.SetActive( false );	
				}

				if( m_menuScript.m_pageType == Menu.PAGE_TYPE.LEVEL_SELECTION )
				{
					m_menuScript.m_animLevelSelection.SetTrigger( "fade_out" );			
				}
				
				m_BG_GO.SetActive( false );

        // Checks mementos 1 to 10 inclusive; only status 2 swaps in the real sprite, and any other
        // status keeps the icon's current sprite.
        int mementoStatus = -1;
        //loops thru to get which are already available/purchased
        for ( int i = 1; i <= 10; i++ )
        {
            mementoStatus = m_gameProgressScript.GetMementoStatus( i );

            //if available & coin already tapped show actual icon instead of ?
            if ( mementoStatus == 2 )
                ShowMementoActualIcon( i );
        }             
    }

	public void OnClickBackMementoScreen()
	{
		m_menuScript.ClickCommonAction( m_btnMementoBack_GO );
		// `OnClickBackMementoScreen_2` does the same switch at once, without the click action or
		// the delay.
		Invoke( "InvokeOnClickBackMementoScreen", m_menuScript.INVOKE_BUTTON_DELAY );

		if( m_menuScript.m_pageType == Menu.PAGE_TYPE.LOCATION_SELECTION )
		{
			m_menuScript.InvokeLocUIFX_ON( 0.2f );
		}
	}
	
	public void InvokeOnClickBackMementoScreen()
	{
		m_isVisible = false;

		Whitescreen.m_screenType = 4;
		m_whitescreen_GO.SetActive( true );
	}


	public void OnClickBackMementoScreen_2()
	{
		InvokeOnClickBackMementoScreen();

		if( m_menuScript.m_pageType == Menu.PAGE_TYPE.LOCATION_SELECTION )
		{
			m_menuScript.InvokeLocUIFX_ON( 0.2f );
		}	
	}

	public void HideMementoScreen()
	{
		m_mementoScreen_GO.SetActive( false );
		m_mementoFull_GO.SetActive( false );

        if( m_menuScript.m_pageType == Menu.PAGE_TYPE.LOCATION_SELECTION )
        {
			m_BG_GO.SetActive( true );
        }
		
		if( m_menuScript.m_pageType == Menu.PAGE_TYPE.LEVEL_SELECTION )
		{
			m_menuScript.m_animLevelSelection.SetTrigger( "fade_in" );
		}
				
		m_menuScript.m_animLocBottomPan.SetTrigger( "in" );
	}

    public void OnClickMementoIcon( int memento_num )
    {
        // Status 0 returns early, and only status 2 reacts, so any other value also does nothing.
        int mementoStatus = m_gameProgressScript.GetMementoStatus( memento_num );
          
        //if not purchased
        if ( mementoStatus == 0 )
            return;
        else if ( mementoStatus == 2 )
        { 
            //show mementoFull
            ShowMementoActualIcon( memento_num );
            ShowMementoFull( memento_num );

            AudioManagerMenu.Instance.PlayMemento();
        }
    }

    public void OnClickMementoFull()
    {
        AudioManagerMenu.Instance.PlayBtnClick();
        // `m_animMementoFull` is only assigned in `ShowMementoFull`, so this expects a full view
        // to have been opened first; the object is hidden 0.5 s later, after the fade.
        m_animMementoFull.SetTrigger( "fade_out" );
        Invoke( "HideMementoFull", 0.5f );
    }

    private void HideMementoFull()
    {
        m_mementoFull_GO.SetActive( false );
    }

    private void ShowMementoFull( int memento_num )
    {
        // Deactivating before activating re-enables the object even if it was already shown, so
        // its `Animator` starts again from its entry state.
        m_mementoFull_GO.SetActive( false );
        m_mementoFull_GO.SetActive( true );

        Image mementoFullImage = m_mementoFull_GO.GetComponent<Image>();

        // The sprite is loaded from `Resources`, for example "Memento/M3" for memento 3.
        mementoFullImage.sprite = UnityEngine.Resources.Load <UnityEngine.Sprite>( "Memento/M" + memento_num.ToString() );
        m_animMementoFull = m_mementoFull_GO.GetComponent<UnityEngine.Animator>();
    }

    private void ShowMementoActualIcon( int memento_num )
    {
		// so we can fill in actual memento sprite
		UnityEngine.GameObject btn = m_mementoScreen_GO.transform.Find( "btn_memento_"+memento_num.ToString() ).gameObject;
		Image icon = btn.GetComponent<Image>();
		icon.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>( "Memento/M" + memento_num.ToString() );
    }

    private void ShowCoin( int memento_num )
    {
		// so we can fill in show coin
		UnityEngine.GameObject coin = m_mementoScreen_GO.transform.Find( "btn_memento_"+memento_num.ToString()+"/coin" ).gameObject;
		coin.SetActive( true );
    }

    private void HideCoin( int memento_num )
    {
		// so we can hide coin
		UnityEngine.GameObject coin = m_mementoScreen_GO.transform.Find( "btn_memento_"+memento_num.ToString()+"/coin" ).gameObject;
		coin.SetActive( false );
    }
}
