/*
 * Holds one boss setup: a cycle id, a PolipoColor value and two five-element arrays, which default
 * to the BossManager index constants and to all zeros.
 */
using UnityEngine;

public class BossConfig
{
    public long CycleId;
    public int PolipoColor;
    public int[] IndexPosizioni = new int[] {
            BossManager.K_INDEX_POLIPO,
            BossManager.K_INDEX_TENTACOLO1,
            BossManager.K_INDEX_TENTACOLO2,
            BossManager.K_INDEX_TENTACOLO3,
            BossManager.K_INDEX_TENTACOLO4
        };
    public int[] SwapSottoCessi = new int[] {
            0, 0, 0, 0, 0
        };
    public BossConfig()
    {

    }

    public BossConfig(long piCycleId, int piPolipoColor, int[] piIndexPosizioni, int[] piSwapSottoCessi)
    {
        CycleId = piCycleId;
        PolipoColor = piPolipoColor;

        int i = 0;
        // Copies values into the arrays already created above, so the caller's arrays are not
        // kept. If K_MAX is above 5 or above either argument's length, this throws
        // IndexOutOfRangeException.
        for (i = 0; i < BossManager.K_MAX; i++)
        {
            IndexPosizioni[i] = piIndexPosizioni[i];
            SwapSottoCessi[i] = piSwapSottoCessi[i];
        }
    }
}
