/*
 * Spawns hazards and pickups on two lanes ahead of one car. A self-restarting coroutine waits for
 * an interval that shrinks with game speed. Then, only while the game is PLAYING and the player is
 * alive, it places one random object in a random lane. One time in five it instead places a random
 * object in one lane and a coin or gas in the other. The lanes start at startX, which is chosen by
 * this object's name, and sit widthWay apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObsController : MonoBehaviour
{
    /// <summary>
    /// For ObstructionsBlue the lanes are at x ≈ 0.685 and 1.915; for any other object they are at
    /// -1.84 and -0.61.
    /// </summary>
    static float widthWay = 1.23f;
    static float startY = 5.58f;
    public GameObject coin, gas;
    public GameObject trap1, trap2, trap3, trap4, trap5, trap6;
    /// <summary>
    /// Shared by both pickers, which each write it before returning it.
    /// </summary>
    GameObject obj;
    float startX;
    // Start is called before the first frame update
    void Start()
    {
        
        StartCoroutine(CreateObs());
        // startX is set after the coroutine starts, which works because the coroutine waits before
        // its first use of startX.
        if(this.gameObject.name == "ObstructionsBlue")
        {
            startX = 0.6852159f;
        }
        else
        {
            startX = -1.84f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    IEnumerator CreateObs()
    {
        yield return new WaitForSeconds(RandomTime());
        
        if(GamePlayController.getInstance() != null)
        {
            if (GamePlayController.getInstance().isAlive)
            {
                if(GamePlayController.getInstance().getState() == GamePlayController.PLAYING)
                {
                    if (isDouble())
                    {
                        create2Object();

                    }
                    else
                    {
                        GameObject newObj = createObject(_GameObj());
                        Instantiate(newObj);

                    }
                }
                
            }
        }
       
        // Starts the next round whether or not this one spawned anything. The chain ends only when
        // this object is destroyed, as the final GameOver does.
        StartCoroutine(CreateObs());
    }
    bool isDouble()
    {
        // With int bounds Range excludes 5, so this is true one time in five.
        return (Random.Range(0, 5) == 1);
    }
    bool randomPosition()
    {
        return (Random.Range(0, 2) == 1);
    }
    void create2Object()
    {
        if (randomPosition())
        {

            // One lane gets any of the eight choices and the other gets only coin or gas, so a
            // two-object round always leaves a lane with a pickup.
            GameObject newObj = createObject(_GameObj(), true);

            Instantiate(newObj);


            GameObject newObjCanGo = createObject(_GameObjCanGo(), false);

            Instantiate(newObjCanGo);


        }
        else
        {
            GameObject newObjCanGo = createObject(_GameObjCanGo(), true);

            Instantiate(newObjCanGo);

            GameObject newObj = createObject(_GameObj(), false);
            Instantiate(newObj);
        }
    }
    float RandomTime()
    {
        float time = 0;
        if(GamePlayController.getInstance() != null)
        {
            // This equals 2.2 × getSpeed: 2.2 s at speed 1 and 0.88 s at the 0.4 floor, followed
            // by ±0.1 s of jitter.
            time = 2.2f - (1 - GamePlayController.getInstance().getSpeed()) * 2.2f;
        }
        else
        {
            time = 2.2f;
        }
        return time + Random.Range(-0.1f, 0.1f);
    }
    GameObject _GameObj() {
        // Each of the eight values is equally likely, giving one coin, one gas and six traps; the
        // default branch is never reached.
        int pos = Random.Range(0, 8);
        switch (pos)
        {
            case 0:
                obj = coin;
                break;
            case 1:
                obj = trap1;
                break;
            case 2:
                obj = trap2;
                break;
            case 3:
                obj = trap3;
                break;
            case 4:
                obj = trap4;
                break;
            case 5:
                obj = gas;
                break;
            case 6:
                obj = trap5;
                break;
            case 7:
                obj = trap6;
                break;
            default:
                break;
        }
        return obj;
    }
    GameObject _GameObjCanGo()
    {
        int pos = Random.Range(0, 2);
        switch (pos)
        {
            case 0:
                obj = coin;
                break;
            case 1:
                obj = gas;
                break;
        }
        return obj;
    }
    GameObject createObject(GameObject obj)
    {
        if (Random.Range(0, 2) == 1)
        {
            // The position is written onto the given template and Instantiate copies it, so the
            // clone appears there.
            obj.transform.position = new Vector2(startX, startY);
        }
        else
        {
            obj.transform.position = new Vector2(startX + widthWay, startY);
        }
        return obj;
    }
    GameObject createObject(GameObject obj, bool isLeft)
    {
        if (isLeft)
        {
            obj.transform.position = new Vector2(startX, startY);
        }
        else
        {
            obj.transform.position = new Vector2(startX + widthWay, startY);
        }
        return obj;
    }
}
