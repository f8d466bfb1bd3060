/*
 * A base for level objects: GameManager hooks every instance's activateObject, which is empty
 * here, to player.start.
 */
using UnityEngine;

public class levelObject : MonoBehaviour
{
    public virtual void activateObject()
    {
    }
}
