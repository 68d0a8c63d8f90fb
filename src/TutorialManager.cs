using UnityEngine;
using System.Collections;

public class TutorialManager : MonoBehaviour
{
    static TutorialManager tM;
    EventManager EM;
    AudioManager AM;
    bool waiting;

    Vector3 topLeftAnchor = new Vector3(-316, 207, 0);
    Vector3 bottomLeftAnchor = new Vector3(-321, -142, 0);
    Vector3 questLogAnchor = new Vector3(-146, 61, 0);
    Vector3 iStoneAnchor = new Vector3(46, -33, 0);
    Vector3 combatAnchor = new Vector3(-32, 77, 0);
    Vector3 playerActionBarAnchor = new Vector3(256.5f, 85.4f, 0);

    public GameObject windowPrefab;
    GameObject activeWindow;
    public Transform canvasTrans;



    string levelStartText = "You find yourself alone on a Thursday night... Why not check out your 'Quest Log' <color=#CCF2FFFF>(on the table)</color>, and find something to do?";
    string questPickupText = "New Quest! However, it looks like it requires 2 additional party member to complete...";
    string toPickupiStoneText = "Why don't you grab your iStone <color=#CCF2FFFF>(on the night-stand)</color>, and pull up QuestMatch.com and find a suitable hero to quest with?";
    string onPickupiStoneText = "Here you can see the stats of available heroes. If you think a hero would be a 'match' for this quest (or a future quest), <color=#CCF2FFFF>press the heart</color>. Based on how much the hero trusts you, they may send you a message.";
    string onPickupiStoneText2 = "If the hero is below your standards, simply <color=#CCF2FFFF>hit the 'X'</color>. But don't be too picky! You have a limited number of profiles to look through each night.";
    string heroSlotText = "Use your quest page as a reference. If the enemy has a lot of <color=#CCF2FFFF>armor</color>, you may need heroes with high damage. Based on the enemy's <color=#CCF2FFFF>targetting</color>, you may need 1 or more heroes with heavy armor.";
    string heroesFoundText = "Congratulations! You now have a full party, and are ready to start your quest. <color=#CCF2FFFF>Head to the door</color> to leave.";

    string arenaStartText = "During the fight, your party members will attack automatically.";
    string actionBarTut = "Take a moment to look over your skills before starting the fight. Each skill takes <color=#CCF2FFFF>energy</color> to use, and requires you to <color=#CCF2FFFF>target an enemy or hero</color> after selecting";

    string arenaEndText = "Sometimes there will be casualties. Injured party members will regain health <color=#CCF2FFFF>after one night</color>. However, dead party members are dead.";
    string lootText = "Each quest rewards loot, based on how many party members are still alive. Assign <color=#CCF2FFFF>one piece of loot</color> to each hero, and then hit the <color=#CCF2FFFF>'Distribute loot'</color> button";

    string day2StartText = "Another night, another quest. Heroes you talked to last night will message you again tonight. The more they trust you, the sooner they will message you.";


    bool startQuestTutComplete;
    bool endQuestTutComplete;

    GenericFunction startArena;
    GenericFunction endArena;


    public static TutorialManager TM
    {
        get { return tM; }
        set { }
    }

    void Awake()
    {
        if (TM != null)
        {
            Destroy(gameObject);
            return;
        }
        else
            tM = this;

        DontDestroyOnLoad(gameObject);

        EM = FindObjectOfType<EventManager>();
        AM = FindObjectOfType<AudioManager>();
    }

    void Start()
    {
        EM.AddListener(EventType.LevelStart, LevelStartTut);
        EM.AddListener(EventType.QuestPickup, QuestPickupTut);
        EM.AddListener(EventType.PickupPhone, OniStonePickupTut);
        EM.AddListener(EventType.HeroesFound, HeroesFoundTut);
        EM.AddListener(EventType.LevelEnd, OnLeaveRoom);
    }

    public void LevelStartTut(EventType eventType, Component sender, object param)
    {
        DelayedTut(2f, levelStartText, false, topLeftAnchor);
    }
    public void Day2StartTut(EventType eventType, Component sender, object param)
    {
        DelayedTut(2f, day2StartText, true, topLeftAnchor);
        WaitForButton(ClearDay2Listener);
    }

    public void QuestPickupTut(EventType eventType, Component sender, object param)
    {
        CreateWindow(questPickupText, true, bottomLeftAnchor);
        WaitForButton(ToiStonePickupTut);
    }

    void ToiStonePickupTut()
    {
        CreateWindow(toPickupiStoneText, false, bottomLeftAnchor);
    }

    public void OniStonePickupTut(EventType eventType, Component sender, object param)
    {
        CreateWindow(onPickupiStoneText, true, iStoneAnchor);
        WaitForButton(OniStonePickupTut2);
    }

    void OniStonePickupTut2()
    {
        CreateWindow(onPickupiStoneText2, true, iStoneAnchor);
        WaitForButton(HeroSlotTut);
    }

    void HeroSlotTut()
    {
        CreateWindow(heroSlotText, true, questLogAnchor);
    }

    public void HeroesFoundTut(EventType eventType, Component sender, object param)
    {
        CreateWindow(heroesFoundText, false, bottomLeftAnchor);
    }

    public void OnLeaveRoom(EventType eventType, Component sender, object param)
    {
        ClearWindow();
    }


    public void StartQuestTut(GenericFunction f)
    {
        if (startQuestTutComplete)
        {
            f();
            return;
        }

        startArena = f;

        startQuestTutComplete = true;
        CreateWindow(arenaStartText, true, combatAnchor);
        WaitForButton(ActionBarTut);
    }

    void ActionBarTut()
    {
        CreateWindow(actionBarTut, true, playerActionBarAnchor);
        WaitForButton(startArena);
    }


    public void OnArenaEnd(GenericFunction f)
    {
        if (endQuestTutComplete)
        {
            f();
            return;
        }

        AM.PlayClip("BossKill", false);

        endArena = f;

        endQuestTutComplete = true;
        CreateWindow(arenaEndText, true, combatAnchor);
        WaitForButton(DistributeLootTut);
    }

    void DistributeLootTut()
    {
        CreateWindow(lootText, true, combatAnchor);
        WaitForButton(endArena);

        ClearAllListeners();
    }




    public void CreateWindow(string text, bool button, Vector3 anchor)
    {
        ClearWindow();

        AM.PlayClip("TutorialWindow", false);

        activeWindow = Instantiate(windowPrefab);

        Transform tr = activeWindow.transform;
        tr.SetParent(canvasTrans);
        tr.localScale = Vector3.one;

        tr.GetComponent<TutorialWindow>().SetTutWindow(text, button, anchor);

    }


    void DelayedTut(float delay, string text, bool button, Vector3 anchor)
    {
        StartCoroutine(TutorialAfterDelay(delay, text, button, anchor));
    }

    IEnumerator TutorialAfterDelay(float delay, string text, bool button, Vector3 anchor)
    {
        yield return new WaitForSeconds(delay);

        CreateWindow(text, button, anchor);
    }


    void WaitForButton(GenericFunction f)
    {
        StartCoroutine(Waiting(f));
    }

    IEnumerator Waiting(GenericFunction f)
    {
        waiting = true;
        while (waiting)
        {
            yield return null;
        }

        f();
    }


    void ClearWindow()
    {
        if (activeWindow != null)
            Destroy(activeWindow);
    }


    public void GotIt()
    {
        ClearWindow();
        AM.PlayClip("SkillSelect", false);
        waiting = false;
    }

    void ClearAllListeners()
    {
        EM.RemoveListener(EventType.LevelStart, LevelStartTut);
        EM.RemoveListener(EventType.QuestPickup, QuestPickupTut);
        EM.RemoveListener(EventType.PickupPhone, OniStonePickupTut);
        EM.RemoveListener(EventType.HeroesFound, HeroesFoundTut);
        EM.RemoveListener(EventType.LevelEnd, OnLeaveRoom);

        //Add day2 Listener
        EM.AddListener(EventType.LevelStart, Day2StartTut);
    }

    void ClearDay2Listener()
    {
        EM.RemoveListener(EventType.LevelStart, Day2StartTut);
    }
}
