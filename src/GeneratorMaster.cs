using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Spawns jumpers on a self-restarting delay and power-ups on a fixed repeat. Every direct child of
/// this object is a spawn place.
/// </summary>
public class GeneratorMaster : MonoBehaviour {

    // generation probability
    public float fatboyProbability = 0.2f;

    // generation delays
    public float jumperGenerationDelay = 2f;
    public float powerUpGenerationDelay = 10f;

    // prefabs
    public GameObject regularJumper1;
    public GameObject regularJumper2;
    public GameObject regularJumper3;
    public GameObject fatBoy;
    //specific generator objects
    public GameObject powerUps;

    // list of generator places
    private List<Transform> generatorPlaces;

    // number of fatboys currently on the scene
    public int numOfFatboys
    {
        get;
        set;
    }

    // constants
    public int MAXFATBOYS = 3;
    public float MINDELAY = 0.2f;
    public float MAXDELAY = 2f;

    // parent objects
    private Transform jumperParent;
    private Transform powerUpParent;

    // this truly symbolize the first generation
    private bool firstGenerate = true;

    void Awake()
    {
        // find parent objects
        this.jumperParent = GameObject.Find("Jumpers").transform;
        this.powerUpParent = GameObject.Find("PowerUps").transform;

        // populate generatorPlaces
        this.generatorPlaces = new List<Transform>();
        // The place order matters. Indexes 0 to 4 are hard-coded below, so exactly five children
        // are expected.
        foreach (Transform child in transform)
        {
            this.generatorPlaces.Add(child);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Generator starts empty
        this.numOfFatboys = 0;
        // this code is run from the menu so 
        // we want it not to go up at the momen
        this.jumperGenerationDelay = this.MAXDELAY;
    }

    // start generation coroutine
    public void startGenerating()
    {
        StartCoroutine(generateJumper());
        // Power-ups are generated every powerUpGenerationDelay seconds
        InvokeRepeating("generatePowerUp", powerUpGenerationDelay, powerUpGenerationDelay);
    }
    // stop generation of power-ups and jumpers
    public void stopGenerating()
    {
        // This also stops any pending instantiatePowerUp coroutines, so a power-up already waiting
        // is dropped.
        StopAllCoroutines();
        CancelInvoke("generatePowerUp");
    }

    // this coroutine generate a random of the 
    // prefab jumpers in one of 5 places
    IEnumerator generateJumper()
    {
        // The delay is read each cycle, so rate changes apply from the next spawn onward.
        yield return new WaitForSeconds(this.jumperGenerationDelay);

        // find the index of the place where to generate
        int currentIndex = Random.Range(0, 5);
        
        // if it is the first generation not to generate jumpers above clouds & buildings
        if (this.firstGenerate)
        {
            // The first spawn is remapped away from places 1 and 2, so it is always 0, 3 or 4.
            if (currentIndex == 1) { currentIndex = 0; }
            else if (currentIndex == 2) { currentIndex = 3; }
        }

        // indication of the outside position
        bool outsideTheScene;
        // Places 1 and 2 are the only ones inside the scene. Places 1, 2 and 4 are the ones behind
        // the building.
        if (currentIndex == 1 || currentIndex == 2)
        {
            outsideTheScene = false;
        }
        else
        {
            outsideTheScene = true;
        }

        // indication whether it is behind the house
        bool behindTheBuilding;
        if (currentIndex == 1 || currentIndex == 2 || currentIndex == 4)
        {
            behindTheBuilding = true;
        }
        else
        {
            behindTheBuilding = false;
        }

        GameObject instantiatedObject;
        float prob = Random.value;
        
        // The first spawn is never a fatboy, and at most MAXFATBOYS can be alive. For example,
        // with probability 0.2, about one spawn in five is a fatboy while under the cap.
        if (!this.firstGenerate && this.numOfFatboys < MAXFATBOYS && prob < fatboyProbability)
        {
            instantiatedObject = this.fatBoy;
            this.numOfFatboys++;
            
        }
        else
        {
            int jumperType = Random.Range(0, 3);
            if (jumperType == 0)
            {
                instantiatedObject = this.regularJumper1;
            }
            else if (jumperType == 1)
            {
                instantiatedObject = this.regularJumper2;
            }
            else
            {
                instantiatedObject = this.regularJumper3;
            }
        }

        // instantiate jumper base on the chosen type above
        GameObject newJumper = Instantiate(instantiatedObject, generatorPlaces[currentIndex].position, Quaternion.identity) as GameObject;
        newJumper.GetComponent<JumperBehaviour>().Initialize(generatorPlaces[currentIndex].GetComponent<GeneratorPlaceInfo>().startPos, outsideTheScene, behindTheBuilding);
        newJumper.transform.parent = this.jumperParent;
        // from now on you are allowed to 
        // generate even from outside
        this.firstGenerate = false;

        // recursively call the coroutine
        StartCoroutine(generateJumper());
    }




    // Although powerups have different types they are initialized 
    // all with the same base class so even if they picked randomly
    // it wont matter

    private void generatePowerUp()
    {
        StartCoroutine(instantiatePowerUp());
    }

    IEnumerator instantiatePowerUp()
    {
        // The random wait falls between 2 and delay-2 seconds, so with a delay of 10 a power-up
        // drops 2 to 8 seconds after each tick. A delay of 4 or less makes the range empty or
        // inverted.
        yield return new WaitForSeconds(Random.Range(2f, powerUpGenerationDelay - 2f));
        float xPos = Random.Range(Camera.main.pixelWidth * 0.05f, Camera.main.pixelWidth * 0.95f);
        // A height of 1.2 times the screen height places the power-up above the top edge. A z of 9
        // sets its depth in front of the camera. The x position keeps a 5% margin on each side.
        Vector3 p = Camera.main.ScreenToWorldPoint(new Vector3(xPos, Camera.main.pixelHeight * 1.2f, 9f));
        GameObject powerUp = Instantiate(this.powerUps.transform.GetChild(Random.Range(0, this.powerUps.transform.childCount)).gameObject, p, Quaternion.identity) as GameObject;
        powerUp.transform.SetParent(this.powerUpParent);
    }

    public void increaseJumperGenerationRate()
    {
        // Each step is 0.1 seconds faster, clamped at MINDELAY. For example, 0.25 becomes 0.2, not
        // 0.15.
        if ((this.jumperGenerationDelay - 0.1f) > this.MINDELAY)
        {
            this.jumperGenerationDelay -= 0.1f;
        }
        else
        {
            this.jumperGenerationDelay = this.MINDELAY;
        }

    }

    public void decreaseJumperGenerationRate()
    {
        // Each step is 0.3 seconds slower, clamped at MAXDELAY. For example, 1.9 becomes 2.
        if ((this.jumperGenerationDelay + 0.3f) < MAXDELAY)
        {
            this.jumperGenerationDelay += 0.3f;
        }
        else
        {
            this.jumperGenerationDelay = this.MAXDELAY;
        }
    }

    

}
