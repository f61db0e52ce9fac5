/*
 * Steps through a list of message names and sends the current one to this GameObject, with no
 * receiver required. Every method except ResetSequence does nothing unless isRunning is set.
 * isRunning starts false, so ResetSequence must run first. Advancing past the last step stops the
 * run. Example: with three names, three SendAndAdvance calls send all three and leave the index at
 * 3 and the run stopped.
 */
using UnityEngine;

public class RemoteEventSequence : DynamicDispatcher
{
	public event Callback onSequenceEnd;
	public event Callback onSequenceAlreadyEnded;

	public string[] sequence;
	public int currentSequenceIndex;

	[HideInInspector]
	public bool isRunning = false;
	
	public void SendAndAdvance(Dispatcher sender)
	{
        if (!isRunning)
            return;

		SendWithoutAdvancing(sender);
		AdvanceWithoutSending(sender);
	}

	public void SendWithoutAdvancing(Dispatcher sender)
	{
        if (!isRunning)
            return;

		if (currentSequenceIndex >= sequence.Length)
		{
			onSequenceEnd(this);
			return;
		}
		
		string thisStep = sequence[currentSequenceIndex];
		
		SendMessage(thisStep, this, SendMessageOptions.DontRequireReceiver);
	}

	public void AdvanceWithoutSending(Dispatcher sender)
	{
        if (!isRunning)
            return;

		currentSequenceIndex++;

		if(currentSequenceIndex >= sequence.Length)
		{
			isRunning = false;
		}
	}

    public void ResetSequence(Dispatcher sender)
    {
        currentSequenceIndex = 0;
        isRunning = true;
    }

	public void SendAndRemove(Dispatcher sender)
	{
        if (!isRunning)
            return;

		SendWithoutAdvancing(sender);
		RemoveWithoutSending(sender);
	}

	public void RemoveWithoutSending(Dispatcher sender)
	{
        if (!isRunning)
            return;

        // Blanks the current step instead of removing it, so the index does not move and a later
        // send of that step sends an empty name.
        if (currentSequenceIndex < sequence.Length)
			sequence[currentSequenceIndex] = "";
	}
}
