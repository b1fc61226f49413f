/*
 * Handles jumpers hitting the ground. A collision with a Jumper-tagged object may leave a randomly
 * scaled blood stain, lowers the fat jumper count for fat jumpers, and has the jumper stop, detach
 * its particles and destroy itself.
 */
using UnityEngine;

public class GroundBehaviour : MonoBehaviour {

    public GameObject bloodStain;
    public bool createBloodStain = true;

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Jumper")
        {
            if (this.createBloodStain)
            {
                // blood is thick and thin at the same time
                float scaleFactor = Random.Range(0.7f, 1.2f);

                // The stain spawns at the jumper's position; for example, a factor of 0.9 turns a
                // 1×1 scale into 0.9×0.9.
                GameObject bloodStainPicInstance = Instantiate(this.bloodStain, coll.gameObject.transform.position, Quaternion.identity) as GameObject;

                //scale x and y by the random factor, keep z
                bloodStainPicInstance.transform.localScale = new Vector3(bloodStainPicInstance.transform.localScale.x * scaleFactor, bloodStainPicInstance.transform.localScale.y * scaleFactor, bloodStainPicInstance.transform.localScale.z);
            }
            
            // Assumes every Jumper-tagged object carries a JumperBehaviour.
            JumperBehaviour jumperScript = coll.gameObject.GetComponent<JumperBehaviour>();
            if (jumperScript.type == JumperBehaviour.JumperType.FATBOY)
            {
                GameRunner.Instance.decreaseNumOfFatboys();
            }
            jumperScript.destroyOnGround();
        }
    }
}
