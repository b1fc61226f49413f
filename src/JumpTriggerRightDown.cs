/*
 * Moves any jumper whose foot enters to the foreground layer at once, then applies the base jump
 * logic.
 */
using UnityEngine;

public class JumpTriggerRightDown : JumpTrigger
{
    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "footCollider")
        {
            other.gameObject.GetComponentInParent<JumperBehaviour>().assignNormalVisibility();
            base.OnTriggerEnter2D(other);
        }
    }
}
