/*
 * Declares an empty positionRecorder component and a serializable positionRecord value that holds
 * a position, a speed and a rotation.
 */
using UnityEngine;

public class positionRecorder : MonoBehaviour
{

}

[System.Serializable]
public struct positionRecord
{
    public Vector2 position;
    public float speed;
    public float rotation;

    public positionRecord(Vector2 position, float speed, float rotation)
    {
        this.position = position;
        this.rotation = rotation;
        this.speed = speed;
    }
}
