using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A figure that runs until a trigger makes it jump, then scores, bounces and is removed on the
/// ground or when it leaves toward space.
/// </summary>
public class JumperBehaviour : MonoBehaviour
{
    // this is the type of jumper that will determine the effect of particular behavior of the jumper or the game
    public enum JumperType
    {
        REGULAR,
        FATBOY
    }
    public JumperType type;

    // how fast jumper runs before jump
    public float initialRunSpeed = 1f;
    // how strong the jump is
    public float jumpStrenght = 2f;

    // this is the bounce material that is enabled after jump for jumper to bounce off the ground
    public PhysicsMaterial2D bounceMaterial;

    // this is the bit of score multiplied by the multiplier
    public int normalScore = 5;

    // this is the extra sum of score multiplied by the multiplier if jumper is jetpacked 
    public int extraScore = 10;

    private bool startOutsideOfMap;
    private bool startBehindBuilding;
    private Rigidbody2D rb;
    private Vector3 direction;
    private Animator anim;

    private Multiplier multiplier;
    private GameObject burningParticles;

    // particles that are enabled if jetpack collider touch the wall
    private GameObject sparklingParticles;
    private CameraShake cameraShake;

    // clips from which the yell of a regular jumper is picked
    public List<AudioClip> yells = new List<AudioClip>();
    private AudioSource[] sfx;

    private Score score;

    // startingPosition determines from what side the jumper was coming from
    public Globals.jumperStartPos startingPosition { get; set; }

    // this variable determines whether this jumper will be bounced by a jetpack
    public bool headingToSpace { get; set; }

    // jumping determines whether jumper let himself be affected by jump triggers
    public bool jumping { get; set; }

    /// <summary>
    /// This must be called right after Instantiate, before Start, which reads these values for
    /// direction and layer.
    /// </summary>
    public void Initialize(Globals.jumperStartPos startPos, bool startOutsideOfMap, bool startBehindTheBuilding)
    {
        this.startingPosition = startPos;
        this.startOutsideOfMap = startOutsideOfMap;
        this.startBehindBuilding = startBehindTheBuilding;
    }

    void Awake()
    {
        this.rb = GetComponent<Rigidbody2D>();
        this.anim = GetComponent<Animator>();
        GameObject gameHudObj = GameObject.Find("GameHud");
        this.multiplier = gameHudObj.transform.FindChild("Multiplier").GetComponent<Multiplier>();
        this.score = gameHudObj.transform.FindChild("ScoreVal").GetComponent<Score>();
        this.burningParticles = transform.Find("burning").gameObject;
        this.sparklingParticles = transform.Find("sparkling").gameObject;
        this.cameraShake = Camera.main.GetComponent<CameraShake>();
        this.sfx = GetComponents<AudioSource>();
    }

    // Use this for initialization
    void Start()
    {
        this.jumping = false;
        this.headingToSpace = false;
        if (this.startingPosition == Globals.jumperStartPos.LEFT)
        {
            this.direction = transform.right;
        }
        else
        {
            // Jumpers not from LEFT are mirrored and run left.
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            this.direction = -transform.right;
        }
        if (!this.startOutsideOfMap)
        {
            // Jumpers starting inside the map swap the child edge collider for the box collider.
            GetComponent<BoxCollider2D>().enabled = true;
            GetComponentInChildren<EdgeCollider2D>().gameObject.SetActive(false);
        }
        if (this.startBehindBuilding)
        {
            this.GetComponent<SpriteRenderer>().sortingLayerName = "Background";
            this.GetComponent<SpriteRenderer>().sortingOrder = 1;
        }
		// Only regular jumpers get a random yell in slot 0. Fatboys use slot 0 for the bounce
		// sound and slot 1 for the jump.
		if(this.type == JumperType.REGULAR)
        this.sfx[0].clip = this.yells[Random.Range(0, this.yells.Count)];
    }

    void FixedUpdate()
    {
        if (!this.jumping)
        {
            // Force is added every physics step until the jump, so speed keeps building while
            // running.
            this.rb.AddForce(this.direction * this.initialRunSpeed);
        }
    }

    //function to jump with randomness
    public void jump()
    {
        // Jump force and spin are random per jump. The spin sign is flipped for LEFT jumpers.
        float force = Random.Range(50f, 300f);
        this.rb.AddForce(transform.up * force);

        float torqueBit = Random.Range(15f, 60f);
        if (this.startingPosition == Globals.jumperStartPos.LEFT)
        {
            // if jumping on the left, then rotation is shifted by -
            torqueBit = -torqueBit;
        }
        this.rb.AddTorque(torqueBit);
        // un-jetpack jumper
        transform.GetChild(0).gameObject.SetActive(false);

        GetComponent<BoxCollider2D>().sharedMaterial = this.bounceMaterial;
        this.anim.SetTrigger("jump");
        this.jumping = true;
        if (this.type == JumperType.FATBOY)
        {
            this.sfx[1].Play();
        }
        else
        {
            this.sfx[0].Play();
        }
    }

    // enable visibility outside the scene
    public void assignNormalVisibility()
    {
        this.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground";
        this.GetComponent<SpriteRenderer>().sortingOrder = 1;
    }

    // this function is done as a proximity trigger to catch the moment
    // when jumper passes the 5m margin in the jump. 
    public void addScore()
    {
        // A multiplier of 0 counts as 1, so a jumper always scores at least its base value.
        int multiplierValue = (this.multiplier.currentValue == 0) ? 1 : this.multiplier.currentValue;

        int scoreSum = 0;
        if (this.headingToSpace)
        {
            scoreSum = this.extraScore * multiplierValue;
        }
        else
        {
            scoreSum = this.normalScore * multiplierValue;
        }

        if (scoreSum > 0)
        {
            this.score.addScore(scoreSum);
            this.createScoreSign(scoreSum);
        }
    }

    private void createScoreSign(int value)
    {
        GameRunner.Instance.createScoreSign(value, transform.position);
    }

    // this function is activated after catching the jetpack collider, 
    // to enable burning particles and shake the camera
    public void bounce()
    {
        if (this.type == JumperType.FATBOY)
        {
            this.sfx[0].Play();
        }
        this.headingToSpace = true;
        this.burningParticles.SetActive(true);
        this.cameraShake.enableShaking();
    }

    // this function is activated when collider hits the ground
    // stops the jumper and schedules particles and object to destruct
    public void destroyOnGround()
    {
        this.rb.velocity = Vector3.zero;
        removeAndDestroyParticles(sparklingParticles);
        if (this.burningParticles.activeInHierarchy)
        {
            removeAndDestroyParticles(burningParticles);
        }

        // The particle objects are detached before this, so the Destroy call does not remove them.
        Destroy(gameObject);
    }

    /* this function takes care of some logical properties of particles, 
     * destruction of game object with particles would prevent the particles from 
     * fluent settle down it is therefore plausible to first remove children with particles and after time schedule 
     * them to destruction 
     * */
    private void removeAndDestroyParticles(GameObject particles)
    {
        particles.transform.parent = null;
        ParticleSystem partSys = particles.GetComponent<ParticleSystem>();
        ParticleSystem.EmissionModule emissionModule = partSys.emission;
        emissionModule.enabled = false;
        // Emission stops and the detached object is destroyed after startLifetime, so particles
        // already emitted can fade out.
        Destroy(particles, partSys.startLifetime);
    }
}
