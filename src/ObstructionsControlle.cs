/*
 * Moves a spawned obstacle or pickup down the screen each frame at the pace set by the game
 * controller, and destroys it when it reaches a Destroy trigger.
 */
using UnityEngine;

public class ObstructionsControlle : MonoBehaviour
{
    private float speed, runSpeed;
    // Start is called before the first frame update
    
    void Start()
    {
        if(GamePlayController.getInstance() == null)
        {
            runSpeed = Random.Range(0.1f, 2f);
        }
        else
        {
            // At speed 1 the extra pace for a runTrap is 0.1 to 1, and as getSpeed falls toward
            // 0.4 the upper bound climbs to 1.6.
            runSpeed = Random.Range(0.1f, 2 - GamePlayController.getInstance().getSpeed());
        }
        
        if (gameObject.tag == "runTrap")
        {
            speed = 2.5f + runSpeed;
        }
        else
        {
            speed = 2.5f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(GamePlayController.getInstance() != null)
        {
            if (GamePlayController.getInstance().flag == 1)
            {
                // Destroy is deferred to the end of the frame, so this frame's slide still runs.
                Destroy(GetComponent<ObstructionsControlle>());
            }
        }
        _EventSlide();
    }
    private void _EventSlide()
    {
        if (GamePlayController.getInstance() != null)
        {
            if (GamePlayController.getInstance().getState() != GamePlayController.PLAYING)
            {
                return;
            }
            // Below 0.5 the extra runTrap pace is lost for good, because speed is overwritten.
            if (GamePlayController.getInstance().getSpeed() < 0.5f)
            {
                speed = 2.5f;
            }
            Vector3 v3 = transform.position;
            // Example: a runTrap speed of 3.0 at a getSpeed of 0.8 moves 3.0 / 40 = 0.075 per
            // frame.
            v3.y -= speed / (GamePlayController.getInstance().getSpeed() * 50);
            transform.position = v3;
        }
        else
        {
            Vector3 v3 = transform.position;
            v3.y -= speed * Time.deltaTime;
            transform.position = v3;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Destroy")
        {
            Destroy(gameObject);
        }
    }
}
