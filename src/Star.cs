using UnityEngine;

/// <summary>
/// Mode 1 goal: a block falling onto it counts the star once.
/// </summary>
public class Star : MonoBehaviour
{
    private bool isCollected;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (isCollected || !collision.CompareTag("Block"))
            return;
        isCollected = true;

        EffectAbstract effect = EffectManager.Instance.GetEffect(EffectType.StarPopUp);
        if (effect != null)
            effect.Active(transform.position);
        gameObject.SetActive(false);
        GameController.Instance.levelGenerator.selectedLevelMap.Check();
    }
}
