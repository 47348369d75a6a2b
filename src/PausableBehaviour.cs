/*
 * Subclasses override PausableUpdate, called each frame only while GameManager.isGameRunning is
 * true.
 */
using UnityEngine;

public abstract class PausableBehaviour : MonoBehaviour
{
    protected virtual void PausableUpdate()
    {
		
	}

    void Update()
    {
        if (GameManager.isGameRunning)
        {
			PausableUpdate();
       	}
    }
}
