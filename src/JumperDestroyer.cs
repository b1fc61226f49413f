/*
 * Removes jumpers sent upward by a jetpack when they reach this trigger, and lowers the fat jumper
 * count so the generator can spawn more.
 */
using UnityEngine;

public class JumperDestroyer : MonoBehaviour {

	// Use this for initialization
	void Start () {	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Jumper" && other.gameObject.GetComponent<JumperBehaviour>().headingToSpace)
        {
            if (other.gameObject.GetComponent<JumperBehaviour>().type == JumperBehaviour.JumperType.FATBOY)
            {
                GameRunner.Instance.decreaseNumOfFatboys();
            }
            Destroy(other.gameObject);
        }
    }
}
