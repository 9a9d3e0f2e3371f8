// The scenes the scripts load, built as Unity would load them: the objects the scripts find by name, with
// their components, the few references the blank fill cannot guess, the objects that start hidden, and the
// animation events that the game continues through. Everything else is left to the engine's blank fill.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each Build method is registered under a scene name and creates that scene's objects from Make,
/// Hidden, HiddenChild and Button.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // These names are the ones passed to Engine.LoadScene; Program starts with "splash" or
        // "editor".
        Engine.RegisterScene("splash", BuildSplash);
        Engine.RegisterScene("movie", BuildMovie);
        Engine.RegisterScene("menu", BuildMenu);
        Engine.RegisterScene("game", BuildGame);
        Engine.RegisterScene("editor", BuildEditor);
        // Registers the prefabs too, so Program's single call covers both.
        Prefabs.Register();
    }

    /// <summary>
    /// Makes a new object with just this one component and returns the component.
    /// </summary>
    static T Make<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    static void MakeCamera()
    {
        Make<Camera>("Main Camera");
    }

    // Each named field of the owner gets an object of its own that starts hidden.
    static void Hidden(Component owner, params string[] fields)
    {
        foreach (string name in fields)
        {
            // GetField with only a name finds public fields. A name that is not a public field of
            // the owner's type leaves f null.
            FieldInfo f = owner.GetType().GetField(name);
            Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (f.FieldType.IsArray)
            {
                // The array field must already hold an array. Its length sets the number of
                // children, so a field m_x of length 3 gets m_x_0, m_x_1 and m_x_2.
                Array array = (Array)f.GetValue(owner);
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(HiddenChild(owner.transform, name + "_" + i, type), i);
                }
            }
            else
            {
                f.SetValue(owner, HiddenChild(owner.transform, name, type));
            }
        }
    }

    static object HiddenChild(Transform parent, string name, Type type)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(false);
        // A GameObject field gets the hidden object itself; a component field gets a new component
        // of that type on it.
        return type == typeof(GameObject) ? (object)go : go.AddComponent(type);
    }

    // The owner's field gets a button under parent that calls target's method when pressed.
    static void Button(Component owner, string field, GameObject parent, MonoBehaviour target, string method)
    {
        GameObject go = new GameObject(field);
        go.transform.SetParent(parent.transform);
        Button button = go.AddComponent<Button>();
        FieldInfo f = owner.GetType().GetField(field);
        // The field may be typed GameObject or Button.
        f.SetValue(owner, f.FieldType == typeof(GameObject) ? (object)go : button);
        Engine.OnClick(button, target, method);
    }

    static void BuildSplash()
    {
        MakeCamera();
        Splash splash = Make<Splash>("Splash");
        // The splash animator is created here so the animation events below can be attached to it.
        splash.m_animSplash = splash.gameObject.AddComponent<Animator>();
        LoadingSplash loading = Make<LoadingSplash>("Loading");
        Animator loadingAnim = loading.gameObject.AddComponent<Animator>();
        // The loading screen starts inactive; splash only holds a reference to it.
        loading.gameObject.SetActive(false);
        splash.m_loading_GO = loading.gameObject;

        // each picture is shown, then the last one brings the loading screen, or the next is loaded
        Engine.AddAnimationEvent(splash.m_animSplash, "CheckLastSplash", 2.5f, false);
        Engine.AddAnimationEvent(splash.m_animSplash, "TryLoadNextSplash", 3f, false);
        Engine.AddAnimationEvent(loadingAnim, "LoadMenuScene", 1f, true);
    }

    static void BuildMovie()
    {
        MakeCamera();
        Movie movie = Make<Movie>("Movie");
        // The movie's renderer carries a MovieTexture as its main texture, next to an AudioSource.
        movie.gameObject.AddComponent<Renderer>().material.mainTexture = new MovieTexture();
        movie.gameObject.AddComponent<AudioSource>();
    }

    static void BuildMenu()
    {
        Make<AudioManagerMenu>("AudioManagerMenu");
        Make<GameProgress>("GameProgress");
        Make<CursorManager>("CursorManager");
        MakeCamera();
        UnlockManager unlock = Make<UnlockManager>("UnlockManager");
        Menu menu = Make<Menu>("Menu");
        DailyReward daily = menu.gameObject.AddComponent<DailyReward>();
        Make<Tips>("Tips");
        StoreScreen store = Make<StoreScreen>("StoreScreen");
        PopupWindow popup = Make<PopupWindow>("PopupWindow");
        SpinsManager spins = Make<SpinsManager>("SpinsManager");
        MementoManager mementos = Make<MementoManager>("MementoManager");

        ChargeMenu red = Make<ChargeMenu>("ChargeRed");
        ChargeMenu blue = Make<ChargeMenu>("ChargeBlue");
        // Chained assignment: the menu and the store share the same two ChargeMenu scripts.
        menu.m_redChargeScript = store.m_redChargeScript = red;
        menu.m_blueChargeScript = store.m_blueChargeScript = blue;
        store.m_redCharge_GO = red.gameObject;
        store.m_blueCharge_GO = blue.gameObject;

        // one white flash for the spin wheel and the mementos: it shows their screen, then hides itself
        Whitescreen white = Make<Whitescreen>("Whitescreen");
        Animator whiteAnim = white.gameObject.AddComponent<Animator>();
        // One object serves as the whitescreen for Whitescreen, SpinsManager and MementoManager
        // alike.
        white.m_whitescreen_GO = spins.m_whitescreen_GO = mementos.m_whitescreen_GO = white.gameObject;
        white.m_chargeRed_GO = red.gameObject;
        white.m_chargeBlue_GO = blue.gameObject;
        white.gameObject.SetActive(false);
        Engine.AddAnimationEvent(whiteAnim, "TriggerContents", 0.4f, true);
        Engine.AddAnimationEvent(whiteAnim, "HideWhitescreen", 0.8f, true);

        SpinEntrySoundPlayer wheelScreen = Make<SpinEntrySoundPlayer>("SpinWheelScreen");
        Engine.AddAnimationEvent(wheelScreen.gameObject.AddComponent<Animator>(), "PlaySpinWheelEntry", 0.1f, true);
        wheelScreen.gameObject.SetActive(false);
        spins.m_spinWheelScreen_GO = wheelScreen.gameObject;

        // These hidden children must exist before the code below, which reads m_levelSelection and
        // m_objectiveSelection and uses daily.m_dailyReward as a parent.
        Hidden(menu, "m_objectiveSelection", "m_store_GO", "m_loading", "m_loadingTips", "m_resetSuccess_GO",
               "m_starObjectives_fx", "m_audioRedline", "m_musicRedline", "m_levelSelection", "m_locUI_FX_GO");
        Hidden(popup, "m_popup_GO", "m_yes_GO", "m_no_GO", "m_text_GO", "m_tutor_GO", "m_addCoins_GO");
        Hidden(mementos, "m_mementoScreen_GO", "m_mementoFull_GO", "m_exclaim_GO");
        Hidden(spins, "m_exclaim_GO", "m_textTImeLeft", "m_fxCharge1_GO", "m_fxCharge2_GO", "m_fxHelp_GO",
               "m_fxSpins1_GO", "m_fxSpins2_GO");
        Hidden(daily, "m_dailyReward", "m_coin");

        // one level selection, whose tiles start locked until UnlockManager opens them; a_1 and b_1 are the tutorials
        unlock.m_levelSelection = menu.m_levelSelection;
        Transform levels = menu.m_levelSelection.transform;
        menu.m_level_A1_GO = levels.Find("levels_location_1/content_location_1/a_1").gameObject;
        menu.m_level_B1_GO = levels.Find("levels_location_1/content_location_1/b_1").gameObject;
        // Tile a_1 passes -1 to OnLevelClicked and b_1 passes 0; b_1 starts not interactable.
        Engine.OnClick(menu.m_level_A1_GO.GetComponent<Button>(), menu, "OnLevelClicked", -1);
        Engine.OnClick(menu.m_level_B1_GO.GetComponent<Button>(), menu, "OnLevelClicked", 0);
        menu.m_level_B1_GO.GetComponent<Button>().interactable = false;
        // Four locations of fifteen tiles each: 60 locked tiles. Tile i passes i to
        // OnLevelClicked, so the same numbers repeat in every location.
        for (int loc = 1; loc <= 4; loc++)
        {
            GameObject location = levels.Find("levels_location_" + loc).gameObject;
            // Sets the fields m_location1 to m_location4 by building their names.
            typeof(Menu).GetField("m_location" + loc).SetValue(menu, location);
            for (int i = 1; i <= 15; i++)
            {
                Button tile = location.transform.Find("content_location_" + loc + "/" + i).GetComponent<Button>();
                tile.interactable = false;
                Engine.OnClick(tile, menu, "OnLevelClicked", i);
            }
        }

        // buttons that lock what they call: the levels and objectives not yet earned, the wheels while hidden or spinning
        Button(menu, "m_btnPlay", menu.m_objectiveSelection, menu, "OnPlayGameClick");
        Button(menu, "m_btnColored", menu.m_objectiveSelection, menu, "OnObjectiveColoredClick");
        Button(menu, "m_btnTimer", menu.m_objectiveSelection, menu, "OnObjectiveTimerClick");
        // SpinsManager and DailyReward each have their own m_btnSpin field, so these two calls
        // fill different objects.
        Button(spins, "m_btnSpin", wheelScreen.gameObject, spins, "OnClickSpinBtn");
        Button(spins, "m_btnCancel", wheelScreen.gameObject, spins, "OnClickSpinCancel");
        Button(daily, "m_btnSpin", daily.m_dailyReward, daily, "OnClickSpin");
    }

    static void BuildGame()
    {
        Make<AudioManagerIngame>("AudioManagerIngame");
        Make<GameProgress>("GameProgress");
        MakeCamera();
        Game game = Make<Game>("Game");
        game.gameObject.AddComponent<LevelLoader>();
        MenuIngame menu = Make<MenuIngame>("MenuIngame");
        Make<Hints>("Hints");
        Make<StarAnimator>("StarAnimator");
        TutorialManager tutorial = Make<TutorialManager>("TutorialManager");
        Make<GameRecorder>("GameRecorder");
        Make<ConductorCreator>("ConductorCreator");
        Make<InsulatorCreator>("InsulatorCreator");
        CharacterPopupManager characters = Make<CharacterPopupManager>("CharacterPopupManager");

        // the HUD's charger button, shown from the level that teaches volts, and the timer of objective 3
        menu.m_canvas = new GameObject("Canvas");
        // HiddenChild returns object, so the Button component it added is cast back here.
        tutorial.m_chargerBtn = (Button)HiddenChild(menu.m_canvas.transform, "charger", typeof(Button));
        // The timer object is not kept in any field.
        HiddenChild(menu.m_canvas.transform, "timer", typeof(GameObject));
        Engine.OnClick(tutorial.m_chargerBtn, game, "OnChargerBtnClick");
        // The hints button is stored on MenuIngame but calls the Game's method.
        Button(menu, "m_hints_GO", menu.m_canvas, game, "OnHintsBtnClick");

        Hidden(game, "m_charger_GO", "m_redDot_GO", "m_tilesColorParent_GO");
        Hidden(menu, "m_gameEnd", "m_gameLost", "m_objectiveGeneral", "m_objectiveColored", "m_objectiveTimer",
               "m_trophy_anim", "m_partyPaperFX_GO", "m_modeUnlock_Colored_GO", "m_modeUnlock_Timer_GO",
               "m_glowBG_GO", "m_gameTitle_GO", "m_audioRedline", "m_musicRedline", "m_starsHud_GO",
               "m_hudStar1_GO", "m_hudStar2_GO", "m_hudStar3_GO");
        Hidden(tutorial, "m_tutFullscreen_GO", "m_canvasWorldTut1_GO");

        // the scoreboard's buttons
        Button(menu, "m_btnNext", menu.m_gameEnd, menu, "OnClickNextLevel");
        Button(menu, "m_btnPlay", menu.m_gameEnd, menu, "OnClickScoreboardPlay");
        Button(menu, "m_btnReplay", menu.m_gameEnd, menu, "OnClickScoreboardReplay");
        Button(menu, "m_btnMenu", menu.m_gameEnd, menu, "OnScoreboardMenuClick");
        Button(menu, "m_btnObjectiveGeneral", menu.m_gameEnd, menu, "OnClickObjectiveGeneral");
        Button(menu, "m_btnObjectiveColored", menu.m_gameEnd, menu, "OnClickObjectiveColored");
        Button(menu, "m_btnObjectiveTimer", menu.m_gameEnd, menu, "OnClickObjectiveTimer");
        Hidden(characters, "m_canvasCharacter_GO");
        // The dialogue Text sits on the hidden character canvas made one line earlier.
        characters.m_txtDialogue = characters.m_canvasCharacter_GO.AddComponent<Text>();
    }

    static void BuildEditor()
    {
        // the editor kept from before a play-test is the one that comes back
        if (null == EditorTool._instance)
        {
            Make<EditorTool>("EditorTool");
        }
        MakeCamera();

        // the palette, beside the grid
        string[] palette =
        {
            "btn_node_blue", "btn_node_red", "btn_blocker2", "btn_blocker4", "btn_collectable", "btn_cage",
            "btn_empty_node", "btn_lone_static", "btn_lone_vary", "btn_insulator_static", "btn_insulator_vary",
            "btn_conductor_single", "btn_conductor_filler", "btn_conductor_translator", "btn_conductor_bender",
            "btn_conductor_face", "btn_semiconductor_single", "btn_semiconductor_filler",
            "btn_semiconductor_translator", "btn_semi_body", "btn_coin"
        };
        for (int i = 0; i < palette.Length; i++)
        {
            // Two columns starting at x 12, rows 2 apart going down: i=0 is at (12,10), i=1 at
            // (14,10), i=2 at (12,8), and the last of the 21, i=20, is at (12,-10). Each button is
            // only a named object with a BoxCollider2D.
            Make<BoxCollider2D>(palette[i]).transform.position = new Vector3(12f + 2f * (i % 2), 10f - 2f * (i / 2), 0f);
        }
    }
}
