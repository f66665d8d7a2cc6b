/*
 * Handles a laser hit only once: later hits return early. The box hides itself before it notifies
 * the selected level map, and the explosion is skipped when GetEffect yields null.
 */
using UnityEngine;

/// <summary>
/// Mode 3 goal: the first laser hit breaks it.
/// </summary>
public class StarBox : MonoBehaviour
{
    private bool isBroken;

    public void HitByLaser(Laser laser)
    {
        if (isBroken)
            return;
        isBroken = true;

        EffectAbstract effect = EffectManager.Instance.GetEffect(EffectType.Explode);
        if (effect != null)
            effect.Active(transform.position);
        gameObject.SetActive(false);
        GameController.Instance.levelGenerator.selectedLevelMap.OnStarBoxDestroyed(this);
    }
}
