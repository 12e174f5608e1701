/*
 * Room listing data; the constructor sets empty strings, zero counts and not playing.
 */
using UnityEngine;
public class CustomRoomInfo
{
    public string RoomName;
    public string PasswordCheck;
    public int PlayerCount;
    public int Level;
    public bool IsPlaying;
    
    public CustomRoomInfo()
    {
        RoomName=string.Empty;
        PasswordCheck=string.Empty;
        PlayerCount=0;
        Level=0;
        IsPlaying=false;
    }
}
