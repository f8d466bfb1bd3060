/*
 * A persistent singleton that holds one recorded input list per attempt, plus the player's start
 * position and rotation. spawnReplays makes one hand per list at that start pose. It queues their
 * startPathing calls, along with balloon and rotationThingy activation, on the start delegate,
 * then fires it after 0.75 s.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReplayManager : MonoBehaviour
{
    public delegate void action();

    public GameObject replayHand;

    public static ReplayManager instance;

    public List<List<inputCommand>> replayList;
    Vector2 playerStartPos;
    Quaternion playerStartRot;
    public action start;

    public bool replayMode;

    void Awake()
    {
        // The first instance survives scene loads; any later copy destroys itself.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
            replayList = new List<List<inputCommand>>();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void setInitialPlayerTransform(Transform playerTrans)
    {
        playerStartPos = playerTrans.position;
        playerStartRot = playerTrans.rotation;
    }

    public void startReplays()
    {
        if (start != null)
        {
            start();
        }
        // Cleared so the queued callbacks fire only once.
        start = null;
    }

    public void spawnReplays()
    {
        Destroy(GameObject.Find("New Text"));
        Destroy(GameObject.Find("Timer"));
        for (int i = 0; i < replayList.Count; i++)
        {
            GameObject replay = (GameObject)Instantiate(replayHand);
            aiHand aiComp = replay.GetComponent<aiHand>();
            replay.transform.position = playerStartPos;
            replay.transform.rotation = playerStartRot;
            // Copied into a local so each lambda captures its own list, not the loop index.
            List<inputCommand> currentList = replayList[i];
            start += () => aiComp.startPathing(currentList);
            // The camera follows the hand spawned last, which replays the final recorded list.
            if (i == replayList.Count - 1 && FindObjectOfType<Cinemachine.CinemachineVirtualCamera>() != null)
            {
                FindObjectOfType<Cinemachine.CinemachineVirtualCamera>().Follow = replay.transform;
            }
        }

        foreach (balloon balloon in FindObjectsOfType<balloon>())
        {
            start += () => balloon.active = true;
        }

        foreach (rotationThingy rotThing in FindObjectsOfType<rotationThingy>())
        {
            start += () => rotThing.active = true;
        }

        Invoke("startReplays", .75f);
    }
}
