using UnityEngine;

/// <summary>
/// When a Gas object reaches this trigger, the game is over. The gas is hidden and a Blue effect
/// (for the blue car's gas, Cricle_blue and its clones) or a Red one is spawned where it was.
/// </summary>
public class GameOverCrile : MonoBehaviour
{
    public GameObject Blue, Red;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
       
        if (collision.tag == "Gas")
        {

            if (collision.gameObject.name.StartsWith("Cricle_blue"))
            {
                Vector3 gasPosition = collision.gameObject.transform.position;
                collision.gameObject.SetActive(false);
               
                Instantiate(Blue, gasPosition, Quaternion.identity);
                
                
            }
            else
            {
                Vector3 gasPosition = collision.gameObject.transform.position;
                collision.gameObject.SetActive(false);
                
                Instantiate(Red, gasPosition, Quaternion.identity);
            }
            GamePlayController.getInstance().GameOver();
        }
    }
}
