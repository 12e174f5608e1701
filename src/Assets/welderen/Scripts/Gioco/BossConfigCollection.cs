/*
 * Builds a fixed table of boss setups keyed by CycleId and finds entries by linear search. Init
 * must run before Search, or Search returns -1 for every id. The collection is itself the List, so
 * callers can also index the entries directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossConfigCollection : List<BossConfig>
{
    /// <summary>
    /// Appends 30 hard-coded entries with CycleIds 0 to 29 in order. On an empty list, each entry's
    /// list index equals its CycleId. Calling Init again appends another 30 copies, and Search then
    /// still returns the first copy.
    /// </summary>
    public void Init()
    {
        // Arguments per row are CycleId, PolipoColor (0 to 3 here), IndexPosizioni and
        // SwapSottoCessi. In every row, IndexPosizioni is an ordering of 0 to 4 with no repeats,
        // while SwapSottoCessi holds values 0 to 4 with repeats allowed.
        this.Add(new BossConfig(0, 0,
            new int[] { 4, 1, 0, 3, 2 },
            new int[] { 3, 0, 1, 1, 3 }));

        this.Add(new BossConfig(1, 0,
            new int[] { 0, 4, 3, 2, 1 },
            new int[] { 1, 0, 1, 1, 3 }));

        this.Add(new BossConfig(2, 1,
            new int[] { 0, 2, 4, 1, 3 },
            new int[] { 1, 0, 4, 3, 1 }));

        this.Add(new BossConfig(3, 1,
            new int[] { 1, 4, 3, 0, 2 },
            new int[] { 0, 4, 4, 2, 0 }));

        this.Add(new BossConfig(4, 3,
            new int[] { 1, 4, 0, 2, 3 },
            new int[] { 2, 3, 3, 3, 4 }));

        this.Add(new BossConfig(5, 3,
            new int[] { 0, 1, 3, 2, 4 },
            new int[] { 1, 0, 0, 3, 0 }));

        this.Add(new BossConfig(6, 0,
            new int[] { 2, 0, 4, 3, 1 },
            new int[] { 1, 2, 0, 2, 1 }));

        this.Add(new BossConfig(7, 0,
            new int[] { 3, 0, 1, 4, 2 },
            new int[] { 0, 1, 0, 0, 0 }));

        this.Add(new BossConfig(8, 1,
            new int[] { 2, 4, 0, 3, 1 },
            new int[] { 4, 3, 0, 4, 1 }));

        this.Add(new BossConfig(9, 3,
            new int[] { 1, 2, 0, 4, 3 },
            new int[] { 4, 2, 0, 4, 0 }));

        this.Add(new BossConfig(10, 3,
            new int[] { 3, 4, 2, 1, 0 },
            new int[] { 4, 2, 2, 4, 1 }));

        this.Add(new BossConfig(11, 2,
            new int[] { 3, 0, 4, 1, 2 },
            new int[] { 3, 3, 1, 0, 4 }));

        this.Add(new BossConfig(12, 2,
            new int[] { 3, 1, 4, 2, 0 },
            new int[] { 0, 0, 3, 4, 3 }));

        this.Add(new BossConfig(13, 3,
            new int[] { 1, 2, 0, 4, 3 },
            new int[] { 1, 1, 4, 0, 1 }));

        this.Add(new BossConfig(14, 3,
            new int[] { 0, 1, 3, 2, 4 },
            new int[] { 0, 4, 4, 3, 1 }));

        this.Add(new BossConfig(15, 3,
            new int[] { 0, 4, 3, 2, 1 },
            new int[] { 2, 2, 4, 2, 4 }));

        this.Add(new BossConfig(16, 1,
            new int[] { 2, 1, 0, 3, 4 },
            new int[] { 0, 4, 1, 4, 0 }));

        this.Add(new BossConfig(17, 1,
            new int[] { 1, 4, 3, 0, 2 },
            new int[] { 2, 1, 3, 1, 0 }));

        this.Add(new BossConfig(18, 2,
            new int[] { 2, 0, 3, 4, 1 },
            new int[] { 3, 2, 4, 2, 1 }));

        this.Add(new BossConfig(19, 2,
            new int[] { 1, 0, 3, 2, 4 },
            new int[] { 1, 1, 0, 3, 2 }));

        this.Add(new BossConfig(20, 1,
            new int[] { 4, 3, 2, 0, 1 },
            new int[] { 3, 0, 0, 4, 4 }));

        this.Add(new BossConfig(21, 1,
            new int[] { 3, 1, 2, 0, 4 },
            new int[] { 3, 0, 1, 1, 4 }));

        this.Add(new BossConfig(22, 3,
            new int[] { 2, 0, 3, 4, 1 },
            new int[] { 2, 1, 4, 2, 1 }));

        this.Add(new BossConfig(23, 2,
            new int[] { 0, 1, 2, 3, 4 },
            new int[] { 3, 0, 3, 1, 2 }));

        this.Add(new BossConfig(24, 2,
            new int[] { 4, 0, 3, 2, 1 },
            new int[] { 2, 3, 2, 4, 3 }));

        this.Add(new BossConfig(25, 1,
            new int[] { 1, 4, 0, 2, 3 },
            new int[] { 2, 3, 3, 3, 3 }));

        this.Add(new BossConfig(26, 1,
            new int[] { 0, 4, 2, 3, 1 },
            new int[] { 1, 2, 1, 2, 2 }));

        this.Add(new BossConfig(27, 2,
            new int[] { 0, 3, 4, 2, 1 },
            new int[] { 4, 4, 1, 1, 3 }));

        this.Add(new BossConfig(28, 2,
            new int[] { 4, 0, 2, 1, 3 },
            new int[] { 3, 2, 3, 4, 4 }));

        // Last entry, CycleId 29, which brings the table to 30 rows.
        this.Add(new BossConfig(29, 0,
            new int[] { 3, 4, 1, 2, 0 },
            new int[] { 1, 3, 4, 1, 2 }));
    }

    /// <summary>
    /// Returns the index of the first entry whose CycleId matches, or -1 if none does. For example,
    /// after one Init, Search(7) returns 7 and Search(30) returns -1.
    /// </summary>
    public int Search(long piCycleId)
    {
        int i = -1;

        // The i == -1 test ends the loop as soon as a match is stored, so later duplicates are
        // never reached.
        for (int j = 0; j < this.Count && i == -1; j++)
        {
            if (this[j].CycleId == piCycleId)
            {
                i = j;
            }
        }

        // Callers must check for -1 before indexing, because this[-1] throws
        // ArgumentOutOfRangeException.
        return i;
    }
}
