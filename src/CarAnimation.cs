/*
 * Shows one of three car sprites chosen by a number and replays an entry animation. setCar stores
 * the number, and ChangeCar applies it using the sprites that Start cached.
 */
using UnityEngine;

public class CarAnimation : MonoBehaviour
{
    private int type;
    public GameObject type1, type2, type3;

    Sprite sprite1, sprite2, sprite3;
    // Start is called before the first frame update
    void Start()
    {
        sprite1 = type1.GetComponent<SpriteRenderer>().sprite;
        sprite2 = type2.GetComponent<SpriteRenderer>().sprite;
        sprite3 = type3.GetComponent<SpriteRenderer>().sprite;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void ChangeCar()
    {
        if(type == 1)
        {
            GetComponent<SpriteRenderer>().sprite = sprite1;
        }
        else if(type == 2)
        {
            GetComponent<SpriteRenderer>().sprite = sprite2;
        }
        else
        {
            // Any type other than 1 or 2, including the unset 0, shows the third sprite.
            GetComponent<SpriteRenderer>().sprite = sprite3;

        }

        GetComponent<Animator>().SetBool("IsIn", true);
        // Restarts ChoiseCarIn from time 0 on layer 0, so repeated calls replay it.
        GetComponent<Animator>().Play("ChoiseCarIn", 0, 0);
    }
    public void setCar(int type)
    {
        this.type = type;
    }
}
