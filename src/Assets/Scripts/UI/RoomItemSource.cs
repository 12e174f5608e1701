/*
 * Holds one room's listing data; ToString joins name, level, password and player count with " - "
 * separators.
 */
using UnityEngine;

public class RoomItemSource : MonoBehaviour
{
    public string RoomName;
    public int RoomLevel;
    public string RoomPassword;
    public int PlayerCount;

    public override string ToString()
    {
        return RoomName + " - " + RoomLevel + " - " + RoomPassword + " - " + PlayerCount;
    }
}
