/*
 * Sets up one entry in the online room list: it stores the room name and password, shows the
 * level, player count, lock and playing icons, and turns the background red with a message when
 * the player cannot enter. SetRoom drives it all, and SetPlayerCount shows at most one of the four
 * player sprites.
 */
using UnityEngine;

public class RoomController : MonoBehaviour
{

    private const string azzurro = "bottone-fondo-azzurro";
    private const string rosso = "bottone-fondo-rosso";
    public UISprite Sfondo;

    public UIButton SfondoBottone;

    public UILabel Livello;

    public UISprite Player1;

    public UISprite Player2;

    public UISprite Player3;

    public UISprite Player4;
    public UISprite Playing;

    public UISprite Locked;

    public string Messaggio;

    public string RoomName;

    public string PasswordCheck;






    private void SetPlayerCount(int count)
    {
        Player1.enabled = false;
        Player2.enabled = false;
        Player3.enabled = false;
        Player4.enabled = false;
        // Only the sprite for the given count is shown, so 3 enables Player3 alone, and 0 or any
        // value outside 1 to 4 leaves all four hidden.
        switch (count)
        {
            case 1:
                Player1.enabled = true;
                break;
            case 2:
                Player2.enabled = true;
                break;
            case 3:
                Player3.enabled = true;
                break;
            case 4:
                Player4.enabled = true;
                break;
        }
    }






    public void SetRoom(string piRoomName, int pilevel, int piplayerlevel, int piplayercount, string pipassword, bool isplaying)
    {
        RoomName = piRoomName;
        Messaggio = string.Empty;
        PasswordCheck = pipassword;
        Sfondo.spriteName = azzurro;
        SfondoBottone.normalSprite = azzurro;
        bool messaggio = false;
        Locked.enabled = false;
        Playing.enabled = false;
        Livello.text = LevelManager.LevelToString(pilevel);
        if (pilevel > piplayerlevel)
        {
            messaggio = true;
            // The level text is read here, before the password or playing branches may clear
            // Livello.text.
            Messaggio = "You cannot enter this room until you reach level " + Livello.text;
        }
        // A password-protected room shows the lock and hides both the player count and the level.
        if (pipassword.Length > 0)
        {
            Locked.enabled = true;
            SetPlayerCount(0);
            Livello.text = string.Empty;
        }
        else
        {
            SetPlayerCount(piplayercount);
        }
        // Each later check overwrites Messaggio, so a full room above the player's level reports
        // only that it is full.
        if (piplayercount == 4)
        {
            messaggio = true;
            Messaggio = "You cannot enter this room because the room is full";
        }
        // A room in play overrides everything before it: the lock is hidden, the level is cleared
        // and the closed message wins.
        if (isplaying)
        {
            Locked.enabled = false;
            Livello.text = string.Empty;
            Playing.enabled = true;
            messaggio = true;
            Messaggio = "You cannot enter this room because the room is closed";
        }


        // Any blocking condition swaps both the background and the button's normal sprite from
        // azzurro to rosso.
        if (messaggio)
        {
            Sfondo.spriteName = rosso;
            SfondoBottone.normalSprite = rosso;
        }
        
    }



}
