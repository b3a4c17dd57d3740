/*
 * Draws a health bar and a stamina bar by setting Image fill amounts. Callers must set the maxima
 * through the SetInit methods before the Show methods are used.
 */
using UnityEngine;
using UnityEngine.UI;

public class HP : MonoBehaviour

{
    public GameObject Heathy;
    public GameObject MaxHeathy;
    public GameObject Sprint;

    protected int maxHeathyNumber;
    protected float maxSprintNumber;
    protected int heathyNumber;
    protected float sprintNumber;

    public void SetInitHeathy(int maxHeathy)
    {
        maxHeathyNumber = maxHeathy;
    }

    public void SetInitStrength(float maxSprint)
    {
        maxSprintNumber = maxSprint;
    }

    protected float GetHPPercent(int heathyNumber)
    {
        // The ratio is clamped to 0..1. For example, 30 of a maximum of 120 gives 0.25, and 150 of
        // 120 gives 1. A maximum of zero with positive health divides to infinity, which the clamp
        // turns into 1.
        float percent = (float)heathyNumber / maxHeathyNumber;
        if (percent > 1)
        {
            percent = 1;
        }

        if (percent < 0)
        {
            percent = 0;
        }

        return percent;
    }

    protected float GetSprintPercent(float sprintNumber)
    {
        float percent = sprintNumber / maxSprintNumber;
        if (percent > 1)
        {
            percent = 1;
        }

        if (percent < 0)
        {
            percent = 0;
        }

        return percent;
    }

    public virtual void ShowNowHP(int heathyNumber)
    {
        Heathy.GetComponent<Image>().fillAmount = GetHPPercent(heathyNumber);
    }


    public virtual void ShowNowSprintNumber(float SprintNumber)
    {
        Sprint.GetComponent<Image>().fillAmount = GetSprintPercent(SprintNumber);
    }
}
