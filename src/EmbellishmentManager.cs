/*
 * Triggers scene embellishments once the highest stack reaches their trigger heights, and resets
 * them on restart. OnEnable sorts the list by TriggerHeight, and OnStackGrew relies on that order
 * to stop at the first embellishment that is still above the current height.
 */
using System;
using System.Collections.Generic;
using Continue.Utilities;
using UnityEngine;

[Serializable]
public class IEmbellishmentContainer : IUnifiedContainer<IEmbellishment>
{
}

public class EmbellishmentManager : MonoBehaviour, IRestartable
{
    public static EmbellishmentManager SharedInstance
    {
        get
        {
            return SingletonMonoBehaviour<EmbellishmentManager>.Instance;
        }
    }

    [SerializeField]
    private List<IEmbellishmentContainer> embellishments;

    public void OnStackGrew(int stackSize, Stackable stackable)
    {
        float currentStackHeight = GameTypeController.CurrentController.HighestStackHeight;

        foreach (IEmbellishmentContainer embellishmentContainer in this.embellishments)
        {
            // The list is sorted in ascending order, so every later entry is also out of reach.
            // For example, heights 2, 5 and 9 with a stack of 6 trigger the first two and stop at
            // 9.
            if (embellishmentContainer.Result.TriggerHeight > currentStackHeight)
            {
                break;
            }

            if (embellishmentContainer.Result.TriggerHeight <= currentStackHeight)
            {
                if (!embellishmentContainer.Result.IsTriggered)
                {
                    embellishmentContainer.Result.Trigger();
                }
            }
        }
    }

    #region IRestartable implementation

    public void Restart()
    {
        foreach (IEmbellishmentContainer container in this.embellishments)
        {
            container.Result.Restart();
        }
    }

    #endregion

    private void OnEnable()
    {
        embellishments.Sort((a, b) => a.Result.TriggerHeight.CompareTo(b.Result.TriggerHeight));
    }
}
