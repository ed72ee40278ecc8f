/*
 * Steers the blue car between two lanes and handles what it touches. BlueButton flips the target
 * lane and sets didFlap. Each FixedUpdate then steps the car and the BlueParticle object toward
 * that lane until it arrives and clears didFlap. Coins and gas raise the score on the shared
 * GamePlayController and spawn a BlueBreak burst, while traps end the run. Start swaps in the
 * sprite of the car picked in saved settings.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class BlueCarController : MonoBehaviour
{
    /// <summary>
    /// Start sets this to false, so the first BlueButton press makes it true and sends the car
    /// toward x = 0.65.
    /// </summary>
    bool checkRight = true;// Kiểm Tra Car đã sang phải hay chưa
    public bool didFlap;
    GameObject BlueParticle;
    public GameObject BlueBreak;
    Vector3 positionBluePa;
    public GameObject carType1, carType2;
    // Start is called before the first frame update
    void Start()
    {
        checkRight = false;
        didFlap = false;
        BlueParticle = GameObject.Find("BlueParticle");
        // A saved choice of 1 or 2 takes that template's sprite; 0 or any other value keeps the
        // sprite set in the scene.
        int selectedCarBlue = PlayerPrefs.GetInt("selectedCarBlue", 0);
        if (selectedCarBlue == 1)
        {
            this.gameObject.transform.GetComponent<SpriteRenderer>().sprite = carType1.transform.GetComponent<SpriteRenderer>().sprite;
        }
        else if (selectedCarBlue == 2)
        {
            this.gameObject.transform.GetComponent<SpriteRenderer>().sprite = carType2.transform.GetComponent<SpriteRenderer>().sprite;
        }
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Because this runs at the fixed physics step, each 0.15 move is taken once per physics
        // step rather than once per rendered frame.
        ClickScreenRight();
    }

    void ClickScreenRight() // Chuyển động Sang phải
    {
        if (GamePlayController.getInstance() != null)
        {
            if (GamePlayController.getInstance().isAlive)
            {
                // Nothing moves until BlueButton sets didFlap, and MoveToX clears it once the
                // target is reached, which ends the slide.
                if (didFlap)
                {
                    if (checkRight)
                    {
                        MoveToX(0.65f);
                    }
                    else
                    {
                        MoveToX(1.85f);
                    }
                    
                }
            }
        }
        
        
    }
    void SetTransformX(float x)
    {
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }
    /// <summary>
    /// Steps toward X by 0.15 along the car's tilted local x axis on each call. The direction comes
    /// from checkRight, not from comparing X with the current x. Example: heading from 1.85 to
    /// 0.65, each step moves x by about 0.15 × cos 20° ≈ 0.14, so nine steps bring x below 0.65 and
    /// the tenth call stops it.
    /// </summary>
    void MoveToX(float X)
    {
        if (checkRight)
        {
            if (transform.position.x > X)
            {
                transform.rotation = Quaternion.Euler(0, 0, 20);
                transform.Translate(new Vector3(-0.15f, 0, 0));
                // Translate works in the rotated local space, so it also shifts y; pinning y to -3
                // keeps the car on its row.
                transform.position = new Vector3(transform.position.x, -3, transform.position.z);

                BlueParticle.transform.rotation = Quaternion.Euler(-320, 90, 90);
                BlueParticle.transform.Translate(new Vector3(-0.15f, 0, 0));
                // The particle's position is set from the car's new x on every step, so it trails
                // the car at a fixed height and depth.
                BlueParticle.transform.position = new Vector3(transform.position.x, -3.6f, -0.9f);
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);

                BlueParticle.transform.rotation = Quaternion.Euler(-270, 0, 0);

                // On arrival the upright pose is restored and didFlap is cleared, so later
                // FixedUpdates do nothing until the next press.
                didFlap = false;

            }
        }
        else
        {
            if (transform.position.x < X)
            {
                transform.rotation = Quaternion.Euler(0, 0, -20);
                transform.Translate(new Vector3(0.15f, 0, 0));
                transform.position = new Vector3(transform.position.x, -3, transform.position.z);
                BlueParticle.transform.rotation = Quaternion.Euler(-320, -90, -90);
                BlueParticle.transform.Translate(new Vector3(0.15f, 0, 0));
                BlueParticle.transform.position = new Vector3(transform.position.x, -3.6f, -0.9f);
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
                BlueParticle.transform.rotation = Quaternion.Euler(-270, 0, 0);
                didFlap = false;
            }
        }
    }

    /// <summary>
    /// Each press reverses the lane target, even in the middle of a move, because MoveToX reads the
    /// flipped checkRight on its next step.
    /// </summary>
    public void BlueButton()
    {
        didFlap = true;
        if (checkRight)
        {
            checkRight = false;
        }
        else
        {
            checkRight = true;
        }
    }


    void OnTriggerEnter2D(Collider2D collision) // Kiểm tra va chạm
    {
       
        // Coins raise both the saved coin total and the run score, while gas raises only the
        // score. Both play the ok clip through GameTrue and leave a BlueBreak burst where the item
        // was.
        if (collision.gameObject.tag == "Coin")
        {
            GamePlayController.getInstance().coin ++;
            GamePlayController.getInstance().sorcer += 1;
            GamePlayController.getInstance().GameTrue();
            InstantiateEff(collision);
            Destroy(collision.gameObject);
        } else if (collision.gameObject.tag == "Gas")
        {
            GamePlayController.getInstance().sorcer += 1;
            GamePlayController.getInstance().GameTrue();
            InstantiateEff(collision);
            Destroy(collision.gameObject);
        }
        else if(collision.tag == "Trap" || collision.tag == "runTrap") { 
            Destroy(collision.gameObject);
            GamePlayController.getInstance().GameOver();
        }
    }
    void InstantiateEff(Collider2D collision)
    {
        Vector3 itemPosition = collision.gameObject.transform.position;
        positionBluePa.x = itemPosition.x;
        positionBluePa.y = itemPosition.y;
        positionBluePa.z = -4f;
        var blueParticleObj = Instantiate(BlueBreak, positionBluePa, Quaternion.identity);
        var particleSystem = blueParticleObj.GetComponent<ParticleSystem>();
        // The burst is destroyed after its emission duration plus particle lifetime, so the last
        // particles can finish before it is removed.
        var totalDuration = particleSystem.duration + particleSystem.startLifetime;
        Destroy(blueParticleObj, totalDuration);
    }
}
