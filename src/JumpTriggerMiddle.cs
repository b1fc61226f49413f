/*
 * Limits the base jump trigger to jumpers from one configured start side. For those it runs the
 * base jump logic and, half a second later, moves the jumper to the foreground sorting layer.
 */
using UnityEngine;
using System.Collections;

public class JumpTriggerMiddle : JumpTrigger
{

    public Globals.jumperStartPos reactToStartPos;

    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "footCollider" && other.gameObject.GetComponentInParent<JumperBehaviour>().startingPosition == this.reactToStartPos)
        {
            StartCoroutine(executeAfterTime(other.gameObject.GetComponentInParent<JumperBehaviour>(), 0.5f));
            base.OnTriggerEnter2D(other);
        }
    }

    IEnumerator executeAfterTime(JumperBehaviour jumperScript, float time)
    {
        yield return new WaitForSeconds(time);
        jumperScript.assignNormalVisibility();
    }
}
