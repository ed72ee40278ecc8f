/*
 * While the player is alive, clones one of six Red templates at the template's own position every
 * 1.5 to 2.5 seconds, with shorter waits as the game speeds up. Unlike ObsController, it does not
 * check the game state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObsRedController : MonoBehaviour
{
    public GameObject Red1, Red2, Red3, Red4, Red5, Red6;
    GameObject obj;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(CreateObs());
    }
    IEnumerator CreateObs()
    {
        yield return new WaitForSeconds(RandomTime());
        if (GamePlayController.getInstance() != null)
        {
            if (GamePlayController.getInstance().isAlive)
            {
                GameObject hazard = _GameObj();
                Vector3 point = hazard.transform.position;
                Instantiate(hazard, point, Quaternion.identity);
            }
        }
        
        // Chains the next wait the same way until this object is destroyed.
        StartCoroutine(CreateObs());
    }
    int GameObjPos()
    {
        
        return Random.Range(0, 6);
    }
    float RandomTime()
    {
        if(GamePlayController.getInstance() != null)
        {
            // Both bounds drop by 1 - getSpeed. At speed 1 the wait is 1.5 to 2.5 s, and at 0.4 it
            // is 0.9 to 1.9 s.
            return Random.Range(1.5f - (1 - GamePlayController.getInstance().getSpeed()), 2.5f - (1 - GamePlayController.getInstance().getSpeed()));
        }
        else
        {
            return Random.Range(1.5f, 2.5f);
        }
    }
    GameObject _GameObj()
    {
        switch (GameObjPos())
        {
            case 0:
                obj = Red1;
                break;
            case 1:
                obj = Red2;
                break;
            case 2:
                obj = Red3;
                break;
            case 3:
                obj = Red4;
                break;
            case 4:
                obj = Red5;
                break;
            case 5:
                obj = Red6;
                break;
            default:
                break;
        }
        return obj;
    }
}
