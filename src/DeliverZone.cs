/*
 * Makes the child box collider a trigger and tints the first child sprite at half opacity. Typed
 * zones ignore the color they are given and use the theme material at type minus one.
 */
using UnityEngine;

public class DeliverZone : MonoBehaviour {

    public BlockType type;
    SpriteRenderer[] sr;
    public DeliverZone()
    {
    }

    void Start()
    {

    }
    public void SetUp(Color c)
    {
        sr = GetComponentsInChildren<SpriteRenderer>();
        GetComponentInChildren<BoxCollider2D>().isTrigger = true;
        if (type != BlockType.other)
            c = Controller.Instance.themeMaterials[((int)type) - 1].color;
        c.a = 0.5f;
        sr[0].color = c;
    }
}
