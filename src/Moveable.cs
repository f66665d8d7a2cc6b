/*
 * Defines a component whose only method, Start, does nothing.
 */
using UnityEngine;

public class Moveable : MonoBehaviour
{
    private void Start()
    {
    }
}
