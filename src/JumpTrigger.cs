/*
 * Makes a jumper jump when its foot collider enters this trigger, unless it is already jumping,
 * then lets it pass through the top colliders.
 */
using UnityEngine;

public class JumpTrigger : MonoBehaviour
{
    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "footCollider")
        {
            JumperBehaviour jumperScript = other.gameObject.GetComponentInParent<JumperBehaviour>();
            if (!jumperScript.jumping)
            {
                jumperScript.jump();
                GameRunner.Instance.disableTopCollidersForThis(other.gameObject.GetComponentInParent<BoxCollider2D>());
            }
        }
    }
}
