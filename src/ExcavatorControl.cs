/*
 * Drives an excavator's boom joints and the sand-carrying task. FreakManager writes -1, 0 or 1
 * into the four State fields. FixedUpdate then turns each joint by a fixed step per physics tick,
 * keeping its signed angle inside the min/max limits; the hand's angle also sets pickNow and
 * dropNow. Trigger and collision callbacks run the level 2 loop: touching a PickAble object with
 * an empty bucket fills it through PickSand, and reaching the Thrower while full empties it into
 * the loader through DropSand. Update scrolls the track textures while the vehicle moves, and
 * Start hides the operating controls on levels 1 to 3.
 */
using com.ootii.Cameras;
using DG.Tweening;
using UnityEngine;

public class ExcavatorControl : MonoBehaviour
{

    [Header("Controlls")]
    public Transform body;
    public Transform lBow;
    public Transform arm;
    public Transform hand;
    /// <summary>
    /// Signed joint limits in degrees, compared in FixedUpdate against localEulerAngles mapped into
    /// the -180..180 range.
    /// </summary>
    public float minBody, maxBody;
    public float minLBow, maxLBow;
    public float minArm, maxArm;
    public float minHand, maxHand;
    /// <summary>
    /// Joint commands: 1 turns toward the max limit, -1 toward the min limit, and any other value
    /// leaves the joint still.
    /// </summary>
    public int StateBody;
    public int StateLBow;
    public int StateArm;
    public int StateHand;
    public Renderer chainRigh, chainLeft;
    public float moveSpeed = 0.3f;
    public GameObject operatingControls;

    public GameObject sandInhand, pickObjectsParent, sandParticles;

    /// <summary>
    /// Set by FixedUpdate from the hand angle relative to 60 degrees.
    /// </summary>
    public bool pickNow;
    public bool dropNow;
    /// <summary>
    /// True while the bucket holds sand; it blocks a second pickup until DropSand clears it.
    /// </summary>
    public bool picked;
    public bool throwNow;
    public GameManager GM;
    float angle;
    GameObject pickObject;
    public ProgressBar progress;
    public GameObject loaderSand;

    /// <summary>
    /// Height added to loaderSand's Y scale on every drop.
    /// </summary>
    float loadValue = 0.3f;
    /// <summary>
    /// Distance a touched pile is lowered along its local Y axis.
    /// </summary>
    float downValue = 0.5f;
    int count = 0;
    public GameObject loader, excevatorControls, arrowsofLoader;
    // Start is called before the first frame update

    private void Start()
    {
        if (Preferences.Instance.Level == 1 || Preferences.Instance.Level == 2 || Preferences.Instance.Level == 3)
        {
            operatingControls.SetActive(false);
        }
        else
        {
            operatingControls.SetActive(true);
        }

    }
    void Update()
    {
        // The texture offset is derived from Time.time rather than accumulated, so after a stop
        // the scrolling jumps to the current time-based offset.
        if (gameObject.GetComponent<RCC_CarControllerV3>().speed >= 1f)
        {
            float offset = Time.time * moveSpeed;
            chainRigh.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
            chainLeft.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "PickAble"){
            // The picked flag lets one pile contact fill the bucket only once until DropSand runs.
            if (!picked)
            {
                if (Preferences.Instance.Level == 2){
                    PickSand();
                    // Sinks the pile by downValue over one second; for example, local Y 2 becomes
                    // 1.5.
                    other.transform.DOLocalMoveY(other.gameObject.transform.localPosition.y - downValue, 1);
                    print("Go down");
                }
            }
        }
        if (other.gameObject.tag == "Destination")
        {
            Destroy(other.gameObject);
            // A drag of 200 all but stops the rigidbody once it reaches the destination.
            gameObject.GetComponent<Rigidbody>().drag = 200;
            FindObjectOfType<ProgressBar>().Progress(100);
            FindObjectOfType<TrailerPath>().CloseDoor();
        }
        if (other.gameObject.name == "Destroy")
        {
            Destroy(other.gameObject);
        }
        // Dropping needs both a full bucket and level 2; an empty pass through the Thrower does
        // nothing.
        if (other.gameObject.name == "Thrower" && picked)
        {
            if (Preferences.Instance.Level == 2)
            {
                DropSand();
            }
        }
    }
    void PickSand()
    {
        sandInhand.SetActive(true);
        hand.transform.DOLocalRotate(new Vector3(0, 0, 40), 1);
        picked = true;
    }
    void DropSand()
    {
        GameObject particles = Instantiate(sandParticles, hand.transform.position, Quaternion.identity);
        // Parenting makes the dust follow the hand, and the clone is destroyed after 3 seconds.
        particles.transform.parent = hand.transform;
        Destroy(particles, 3);
        sandInhand.SetActive(false);
        loaderSand.SetActive(true);
        // Each drop grows the load by loadValue over 0.4 seconds, so a Y scale of 1 becomes 1.3
        // and then 1.6 on the next drop.
        loaderSand.transform.DOScale(new Vector3(1, loaderSand.transform.localScale.y+ loadValue, 1), 0.4f);
        // Tips the hand to 185 degrees local Z to empty the bucket.
        hand.transform.DOLocalRotate(new Vector3(0, 0, 185), 1).OnComplete(() => {
        });
        picked = false;
        count++;
        picked = false;
        progress.Progress(100);

    }
    /// <summary>
    /// Repeats the trigger pickup so that a solid collision with a pile also fills the bucket.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "PickAble"){
            if (!picked)
            {
                if (Preferences.Instance.Level == 2)
                {
                    PickSand();
                    other.transform.DOLocalMoveY(other.gameObject.transform.localPosition.y - downValue, 1);
                    print("Go down");
                }
            }
        }
    }
    /// <summary>
    /// Spawns a 3-second particle burst at the given object, shows the sand in the hand and
    /// deactivates the sandParticles object.
    /// </summary>
    void PickSand(GameObject other)
    {
        GameObject particles = Instantiate(sandParticles, other.transform.position, Quaternion.identity);
        Destroy(particles, 3);
        sandInhand.SetActive(true);
        sandParticles.SetActive(false);
    }

    /// <summary>
    /// Hands driving over to the loader: the camera anchor moves to it, only the loader accepts
    /// input, and its briefing and guide arrows appear.
    /// </summary>
    void SwtichToLoader()
    {
        FindObjectOfType<CameraController>().Anchor = loader.transform;
        loader.GetComponent<RCC_CarControllerV3>().canControl = true;
        this.gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
        excevatorControls.SetActive(false);
        FindObjectOfType<MissionAI>().txtStory.text = "Drive loader to the destination by following arrows";
        FindObjectOfType<MissionAI>().ShowBriefening();
        arrowsofLoader.SetActive(true);
    }
    void FixedUpdate()
    {
        Vector3 position = gameObject.transform.position;
        // Checked every physics tick; falling below this height calls GameOver.
        if (position.y <= -114.59f)
        {
            FindObjectOfType<GameManager>().GameOver();
        }

        switch (StateBody)
        {
            case 1:
                angle = body.transform.localEulerAngles.y;
                // localEulerAngles reports 0..360, so 350 becomes -10 here, which lets negative
                // min limits compare correctly.
                angle = angle > 180 ? angle - 360 : angle;
                // The limit is tested before the step, so the last step can pass the limit by up
                // to one increment.
                if (angle < maxBody)
                {
                    // Steps are per physics tick: 0.8 degrees for the body, 0.6 for the boom, 0.4
                    // for the arm and 2 for the hand.
                    body.localEulerAngles += new Vector3(0, 0.8f, 0);
                }
                break;
            case -1:
                angle = body.transform.localEulerAngles.y;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle > minBody)
                {
                    body.localEulerAngles -= new Vector3(0, 0.8f, 0);
                }
                break;
        }
        switch (StateLBow)
        {
            case 1:
                angle = lBow.transform.localEulerAngles.z;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle < maxLBow)
                {
                    lBow.localEulerAngles += new Vector3(0, 0, 0.6f);
                }
                break;
            case -1:
                angle = lBow.transform.localEulerAngles.z;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle > minLBow)
                {
                    lBow.localEulerAngles -= new Vector3(0, 0, 0.6f);
                }
                break;
        }
        switch (StateArm)
        {
            case 1:
                angle = arm.transform.localEulerAngles.z;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle < maxArm)
                {
                    arm.localEulerAngles += new Vector3(0, 0, 0.4f);
                }
                break;
            case -1:
                angle = arm.transform.localEulerAngles.z;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle > minArm)
                {
                    arm.localEulerAngles -= new Vector3(0, 0, 0.4f);
                }
                break;
        }
        switch (StateHand)
        {
            case 1:
                angle = hand.transform.localEulerAngles.z;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle < maxHand)
                {
                    hand.localEulerAngles += new Vector3(0, 0, 2);
                    // The angle is read before the step, so at 61 degrees turning up sets dropNow,
                    // and at 59 degrees turning down sets pickNow.
                    if (angle > 60)
                    {
                        dropNow = true;
                        pickNow = false;
                    }
                }
                break;
            case -1:
                angle = hand.transform.localEulerAngles.z;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle > minHand)
                {
                    hand.localEulerAngles -= new Vector3(0, 0, 2);
                    if (angle < 60)
                    {
                        pickNow = true;
                        dropNow = false;
                    }
                }
                break;
        }


    }

}
