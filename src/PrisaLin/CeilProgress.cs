/*
 * Lights a row of child cells to show progress. The normalized value sets how many cells should be
 * lit, and only cells beyond those already lit are switched on, so the display never goes back.
 */
using UnityEngine;

namespace PrisaLin
{
    public class CeilProgress : MonoBehaviour, ICeilProgress
    {
        private CeilProgressItem[] ceils;

        private int currentIndex;

        private void Awake()
        {
            // Passing true also collects cells on inactive children.
            ceils = transform.GetComponentsInChildren<CeilProgressItem>(true);
        }

        public void SetProgress(float normilizedProgress)
        {
            if (ceils != null && ceils.Length > 0)
            {
                // Truncates to a cell count, e.g. 10 cells at 0.35 gives 3, which lights cells 0
                // to 2.
                var i = (int)(normilizedProgress*ceils.Length);
                if (i > currentIndex)
                {
                    for (int j = currentIndex; j < i; j++)
                    {
                        // Guards against values above 1, which would give a count past the last
                        // cell.
                        if (j < ceils.Length)
                        {
                            ceils[j].SetActive();
                        }
                    }
                    currentIndex = i;
                }
            }
            else
            {
                throw new UnityException("ceils != null && ceils.Length > 0");
            }
        }

    }
}
