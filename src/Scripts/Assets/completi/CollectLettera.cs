/*
 * Six bit flags mark the collected bubbles of an int bitmask.
 */
using UnityEngine;

public class CollectLettera : MonoBehaviour
{
    public const int BUBBLE_0=1;
    public const int BUBBLE_1=2;
    public const int BUBBLE_2=4;
    public const int BUBBLE_3=8;
    public const int BUBBLE_4=16;
    public const int BUBBLE_5=32;
    
    public static bool IsCollected(int piScritta,int piDigit)
    {
        
        // True when every bit of piDigit is set, e.g. 5 with 4 gives true.
        if((piScritta & piDigit) == piDigit)
        {
            return true;
        }
        return false;
    }
    
    public static bool IsCompleted(int piScritta)
    {
        // Only exactly 63 counts; any other bits make it false.
        if(piScritta==(BUBBLE_0|BUBBLE_1|BUBBLE_2|BUBBLE_3|BUBBLE_4|BUBBLE_5))
        {
            return true;
        }
        return false;
    }
}
