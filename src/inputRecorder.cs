/*
 * Records the player's vertical axis and Z key as timestamped change events, and stores each
 * finished run in ReplayManager's replay list. Start hooks recording to the player's start event,
 * and recording ends on lose or win.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public struct inputCommand
{
    public float VerticalAxis;
    public bool speedUp;

    public float time;

    public inputCommand(float VerticalAxis, float time, bool speed)
    {
        speedUp = speed;
        this.VerticalAxis = VerticalAxis;
        this.time = time;
    }
}
/// <summary>
/// Start needs ReplayManager.instance to exist, because it reads it before any null check.
/// </summary>
public class inputRecorder : MonoBehaviour {

    playerMovement player;
    public List<inputCommand> recordedInputs;

    void Start()
    {
        ReplayManager.instance.setInitialPlayerTransform(transform);

        player = GetComponent<playerMovement>();
        recordedInputs = new List<inputCommand>();
        player.start += startRecording;
    }
    /// <summary>
    /// Subscribes to lose and win only here, so that addRecording can run only after recording has
    /// begun.
    /// </summary>
    public void startRecording()
    {
        StartCoroutine("recordPositions");
        GetComponent<playerMovement>().lose += addRecording;
        GetComponent<playerMovement>().win += addRecording;
    }
    public void addRecording()
    {
        if (ReplayManager.instance == null)
            return;
        // Stops the recording coroutine before the list is stored, so no samples are added after
        // the run ends.
        StopAllCoroutines();
        GetComponent<playerMovement>().lose -= addRecording;
        GetComponent<playerMovement>().win -= addRecording;
        ReplayManager.instance.replayList.Add(recordedInputs);
        // Keeps at most 15 runs: adding a 16th drops the oldest one.
        if (ReplayManager.instance.replayList.Count > 15)
            ReplayManager.instance.replayList.RemoveAt(0);
    }
    IEnumerator recordPositions()
    {
        float formerVertPos = Input.GetAxis("Vertical");
        bool formerSpeedUp = false;
        float timer = 0;

        // A sample at time 0 always opens the run, so replay starts from the initial input.
        inputCommand newInput = new inputCommand(Input.GetAxis("Vertical"), timer, formerSpeedUp);
        recordedInputs.Add(newInput);

        while (true)
        {
            float currentVertPos = Input.GetAxis("Vertical");
            bool curSpeedUp = Input.GetKey(KeyCode.Z);

            // Samples are added only when the axis moves more than 0.01 or the Z state flips,
            // which keeps the list short.
            if (Mathf.Abs(currentVertPos - formerVertPos) > 0.01f || (formerSpeedUp != curSpeedUp))
            {
                newInput = new inputCommand(Input.GetAxis("Vertical"), timer, curSpeedUp);
                recordedInputs.Add(newInput);

                formerVertPos = currentVertPos;
                formerSpeedUp = curSpeedUp;
            }

            timer += Time.deltaTime;

            yield return new WaitForFixedUpdate();
        }
    }

}
