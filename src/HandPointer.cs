using UnityEngine;

/// <summary>
/// Points at the current level's button in the menu and follows it while the list moves.
/// </summary>
public class HandPointer : MonoBehaviour
{
    public static HandPointer Instance;

    private Transform target;

    void Awake()
    {
        Instance = this;
    }

    public void SetPos(Transform button, GameMode mode)
    {
        target = button;
        if (button == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        transform.position = button.position;
    }

    void Update()
    {
        if (target != null)
            transform.position = target.position;
    }
}
