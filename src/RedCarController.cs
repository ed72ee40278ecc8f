/*
 * Moves the red car between two lanes and handles what it drives into. A tap through RedButton
 * flips checkLeft and sets didFlap. Each FixedUpdate then steps the car 0.15 toward x -0.65 or
 * -1.85, tilted, with the particle object following, until the target is reached and didFlap
 * clears. Coins and gas add score through GamePlayController and spawn a break effect, traps end
 * the game, and Start picks the sprite from the car saved in the shop.
 */
using UnityEngine;

public class RedCarController : MonoBehaviour
{
    public bool checkLeft;                    
    public bool didFlap;
    private GameObject RedParticle ;
    private Vector3 positionRedPa;
    public GameObject RedBreak;
    public GameObject carType1;
    public GameObject carType2;
    // Start is called before the first frame update
    void Start()
    {
        checkLeft = false;
        didFlap = false;
        RedParticle = GameObject.Find("RedParticle");
        
        // Only values 1 and 2 swap the sprite; 0, the default here, or any other value keeps the
        // sprite set in the scene.
        int select = PlayerPrefs.GetInt("selectedCarRed", 0);
        if(select == 1){
            transform.GetComponent<SpriteRenderer>().sprite = carType1.transform.GetComponent<SpriteRenderer>().sprite;
        }else if(select == 2){
            transform.GetComponent<SpriteRenderer>().sprite = carType2.transform.GetComponent<SpriteRenderer>().sprite;
        }
    }

    void FixedUpdate()
    {   
        ClickScreenLeft();

    }
    private void ClickScreenLeft(){
        if(GamePlayController.getInstance() != null && GamePlayController.getInstance().isAlive == true && didFlap == true){
            
            if(checkLeft == true){
                MoveToX(-0.65f);
            }
            else{
                MoveToX(-1.85f);
            }
        }
    }
	private void SetTransformX(float x) {
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
	}
    private void MoveToX(float X){
        if(checkLeft == true) {
            // Rotation is set before Translate, which moves along local axes, so the step follows
            // the -20 degree tilt and y is then forced back to -3.0. Each step gains about 0.14 in
            // x, so the 1.2 units from -1.85 to -0.65 take about nine fixed steps, and the last
            // step may pass the target slightly.
            if(transform.position.x < X) {
                transform.rotation = Quaternion.Euler(0, 0, -20);
                transform.Translate(new Vector3(0.15f, 0, 0));
                transform.position = new Vector3(transform.position.x, -3.0f, transform.position.z);
                RedParticle.transform.rotation = Quaternion.Euler(-320, -90, -90);
                RedParticle.transform.Translate(new Vector3(0.15f, 0, 0));
                RedParticle.transform.position = new Vector3(transform.position.x, -3.6f, -0.9f);

            }
            else {
                // Arrival straightens the car and the particle and clears didFlap, so nothing
                // moves until the next tap.
                transform.rotation = Quaternion.Euler(0, 0, 0);
                RedParticle.transform.rotation = Quaternion.Euler(-270, 0, 0);
                didFlap = false;
            }
        }
        else {
            if(transform.position.x > X) {
                transform.rotation = Quaternion.Euler(0, 0, 20);
                transform.Translate(new Vector3(-0.15f, 0, 0));
                transform.position = new Vector3(transform.position.x, -3.0f, transform.position.z);
                RedParticle.transform.rotation = Quaternion.Euler(-320, 90, 90);
                RedParticle.transform.Translate(new Vector3(-0.15f, 0, 0));
                RedParticle.transform.position = new Vector3(transform.position.x, -3.6f, -0.9f);
            }
            else {
                transform.rotation = Quaternion.Euler(0, 0, 0);
                RedParticle.transform.rotation = Quaternion.Euler(-270, 0, 0);
                didFlap = false;
            }
        }
    }
    public void RedButton(){
        // A tap mid-move flips checkLeft at once, so the car heads toward the other lane from
        // wherever it is.
        didFlap = true;
        if(checkLeft){
            checkLeft = false;
        }
        else{
            checkLeft = true;

        }      
    }

    void OnTriggerEnter2D(Collider2D collision) {
        // Coins raise both coin and sorcer, while gas raises only sorcer; both call GameTrue and
        // leave a break effect where the item was.
        if(collision.gameObject.tag == "Coin") {
            GamePlayController.getInstance().coin ++;
            GamePlayController.getInstance().sorcer +=1;
            GamePlayController.getInstance().GameTrue();
            InstantiateEff(collision);
            
            Destroy(collision.gameObject);
        }else if(collision.gameObject.tag == "Gas"){
            GamePlayController.getInstance().sorcer +=1;
            GamePlayController.getInstance().GameTrue();
            InstantiateEff(collision);
            Destroy(collision.gameObject);
        }
        else if(collision.tag == "Trap" || collision.tag == "runTrap"){
            Destroy(collision.gameObject);
            GamePlayController.getInstance().GameOver();
        } 
    }
    private void InstantiateEff(Collider2D collision){
        Vector3 itemPosition = collision.gameObject.transform.position;
        positionRedPa.x = itemPosition.x;
        positionRedPa.y = itemPosition.y ;
        positionRedPa.z = -4;
        GameObject redParticleObj = Instantiate(RedBreak, positionRedPa , Quaternion.identity);  // Khởi tạo Effect break red
        ParticleSystem redPs = redParticleObj.GetComponent<ParticleSystem>();
        // Emission duration plus start lifetime lets the last particles finish, so 1 s plus 0.5 s
        // destroys the effect after 1.5 s.
        float durationRed = redPs.duration+ redPs.startLifetime ;
        Destroy(redParticleObj, durationRed );
    }
}
