/*
 * Runs the chat exchange with a character by supplying opener and option text and reacting to the
 * chosen response. InitiateResponse hands the player line, the character's reply and a
 * confirmation to the caller's ResponseMessages callback at once, then starts a coroutine that
 * changes trust and the party three seconds later. One integer index ties optionStrings,
 * selfResponseMsg, charResponseMsg, ConfirmationMessage and the ResponseEffects switch together,
 * so their row orders must stay aligned. A single instance is kept in a static field set in Awake.
 */
using UnityEngine;
using System.Collections;

public class ChatManager : MonoBehaviour {
    /// <summary>
    /// Set by the first instance to run Awake; later instances remove themselves.
    /// </summary>
    private static ChatManager cM;
    /// <summary>
    /// Found in Awake and used by ResponseEffects for cooldowns and party joins.
    /// </summary>
    private PartyManager PM;

    /// <summary>
    /// Five rows of three offered responses each; the first row offers only DirkPic, and every row
    /// ends with it.
    /// </summary>
    public Response[][] responseByTrust = { 
            new Response[]{ Response.DirkPic, Response.DirkPic, Response.DirkPic },
            new Response[]{ Response.Charm, Response.Seduce, Response.DirkPic },
            new Response[]{ Response.Charm, Response.BootyCall, Response.DirkPic },
            new Response[]{ Response.Charm, Response.Flaunt, Response.DirkPic },
            new Response[]{ Response.Chill, Response.Ignore, Response.DirkPic }
    };

    public static ChatManager CM
    { get { return cM; } set { } }

    /// <summary>
    /// Seven lines indexed by the integer value of a Response; the b tags bold the option names as
    /// rich text.
    /// </summary>
    static string[] optionStrings = new string[]{
        "<b>Ignore</b> Lose 1 trust. Exclude from tonight's quest",
        "<b>Charm</b> Gain 1 trust. Exclude from tonight's quest",
        "<b>Seduce</b> 50% chance to take on tonight's quest. Lose <b>ALL</b> trust",
        "<b>Tonight Only</b> Take on tonight's quest, but lose <b>ALL</b> trust",
        "<b>Flaunt</b> Take on tonight's quest, but lose 1 trust",
        "<b>Quest & Chill</b> Take on tonight's quest",
        "<b>Send Dirk Pic</b> End relationship"
    };
    /// <summary>
    /// Rows are read by trust value and columns at random; row 0 holds empty strings, so a trust of
    /// 0 yields an empty opener.
    /// </summary>
    static string[,] initialMsg = { 
        {string.Empty,string.Empty,string.Empty},
        {"ASL? Armor, Stats, Level?", "I got bored of swiping left...", "Please tell me you're not like all the others"},
        {"I like your profile pic",   "Looking to score some loot tonight",  "All dressed up and nowhere to go"},
        {"You seem like you know how to lead a party", "Wanna help me try out this new weapon?", "You up?"},
        {"I had a really nice time the other night", "When are you going to take me out?", "Why don't we ever hang out with my guildies?"},
    };
    /// <summary>
    /// Seven rows of three player lines, one row per response index, in the same order as
    /// charResponseMsg, ConfirmationMessage and ResponseEffects.
    /// </summary>
    static string[,] selfResponseMsg = { 
        {"quien es este?",               "...", "Sorry, my guild needs me"},
        {"Wow, you must have rolled a natural 20 on your charisma check!",         "I know this photo is fake, but can I get the name of the adventurer you stole it from?",  "How should we tell our friends we met?"},
        {"Are you over level 18?",              "Let's wander around a dungeon and see what pops up",                      "LFG? Looking for a Good-time?"},
        {"Did you just polish your armor? Because I can see myself in it", "Wanna get together and grind?",                 "Wanna party?"},
        {"Have you ever quested with someone in enchanted armor?",                "You won't believe my numbers on the damage meter",       "You look like you could use someone to tank for you"},
        {"You think there are any pirates around, cuz I could go for some booty",           "Your quest or mine?",       "Just crafted 2 potions of endurance. Wanna see how long we can go?"},
        {"Looking for a place to sheath my sword",            "Care to see my longsword in action?",               "Want a +3 rod of pleasure?"}
    };
    /// <summary>
    /// Row 2 answers a failed seduce and row 3 a party join that costs all trust, matching the
    /// ResponseEffects cases.
    /// </summary>
    static string[,] charResponseMsg = { 
        {"...not again",                    "are you kidding me?", "I thought we were having a good time"},
        {"Lol, I think I like you",         "Haha, you're good",   "Oh wow, when are we going questing?"},
        {"Nice try",                        "Haha, think again",   "Are you for real?"},
        {"Well, I do like it when adventurers are so forward",                     "Alright fine, but my friends can't find out",              "Only because I have no one else to quest with"},
        {"Sure, why not",                   "Let's see what you can do",            "I'm willing to give it a try"},
        {"Let's do it!",                    "Yes! We never go out anymore",        "You know it"},
        {"I think you failed your size check", "Looks more like a toothpick", "Ahhh!"}
    };

    public string OptionString(Response r) {
        return optionStrings[(int)r];
    }
    /// <summary>
    /// Random.Range with int bounds excludes the maximum, so the column is 0, 1 or 2; a trust
    /// outside 0 to 4 throws an index exception.
    /// </summary>
    public string InitalMessage(int trust) {
        return initialMsg[trust, Random.Range(0,3)];
    }
    /// <summary>
    /// Any index outside 0 to 6 gives an empty string.
    /// </summary>
    private string ConfirmationMessage(string charName, int index) {
        switch(index) {
            case 0:
                return charName + " has been ignored. They will now trust you less";
            case 1:
                return charName + " has been charmed. They will now trust you more";
            case 2:
                return charName + " was not seduced. They no longer trust you";
            case 3:
                return charName + " has joined your party, but they no longer trust you";
            case 4:
                return charName + " has joined your party, but they now trust you less";
            case 5:
                return charName + " has joined your party";
            case 6:
                return "You're gross. " + charName + " no longer trusts you";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Messages go out immediately while the state change waits; the three Random.Range calls are
    /// independent, so the player line and the reply can come from different columns.
    /// </summary>
    public void InitiateResponse(Response r, Character c, ResponseMessages messages) {
        int responseNumber = (int)r;
        // A Seduce roll below 0.5 moves the index to the next row, so the texts and effects become
        // those of the following case; otherwise the index keeps its own row, which
        // ResponseEffects handles as a failed seduce.
        if (r == Response.Seduce && Random.Range(0f,1f) < 0.5f)
            responseNumber++;
        //set text messages to ones chosen by the index
        messages(selfResponseMsg[responseNumber,Random.Range(0,3)], 
                 charResponseMsg[responseNumber, Random.Range(0, 3)],
                 ConfirmationMessage(c.characterName, responseNumber));
        //apply the effects of the chosen response after a delay
        StartCoroutine(ResponseEffects(c,responseNumber));
    }
    /// <summary>
    /// WaitForSeconds uses scaled time, so the effects lag the messages by three seconds and stall
    /// while timeScale is zero. Trust is changed here without clamping.
    /// </summary>
    private IEnumerator ResponseEffects(Character c, int index) {
        yield return new WaitForSeconds(3f);
        switch (index) {
            case 0: // ignore -> lose 1 trust
                c.trust--;
                // Only the two outcomes that neither join the party nor wipe trust put the match
                // on cooldown.
                PM.PlaceMatchOnCooldown(c);
                break;
            case 1: // charm -> gain 1 trust
                c.trust++;
                PM.PlaceMatchOnCooldown(c);
                break;
            case 2: // seduce failed -> lose all trust
                c.trust = 0;
                break;
            case 3: // bootycall -> joins party, lose all trust
                // The character is added before trust is zeroed, so AddPartyMember runs while the
                // old trust is still set.
                PM.AddPartyMember(c);
                c.trust = 0;
                break;
            case 4: // flaunt -> joins party, lose 1 trust
                PM.AddPartyMember(c);
                c.trust--;
                break;
            case 5: // hangout -> joins party
                PM.AddPartyMember(c);
                break;
            case 6: // send dirk pic
                c.trust = 0;
                break;
        }
    }

    /// <summary>
    /// Destroy(this) removes only this component, not its GameObject. FindObjectOfType returns null
    /// when no PartyManager exists, and the effect cases would then throw.
    /// </summary>
    void Awake() {
        if (cM != null) {
            Destroy(this);
            return;
        }
        cM = this;
        PM = FindObjectOfType<PartyManager>();
    }
}
