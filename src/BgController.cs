using UnityEngine;

public class BgController : MonoBehaviour
{
    public GameObject Bg1, Bg2,Bg3;
    public float speed;
    Vector3 pos1 = new Vector3(-4, 0, 0);
    Vector3 pos2 = new Vector3(4, 0, 0);
    public float speed1 = 1;
    Sprite type1, type2;
    // Start is called before the first frame update
    void Start()
    {
        speed = 2.5f;
        type1 = Bg1.GetComponent<SpriteRenderer>().sprite;
        type2 = Bg2.GetComponent<SpriteRenderer>().sprite;
    }

    // Update is called once per frame
    void Update()
    {
        if (GamePlayController.getInstance() != null)
        {
            if (GamePlayController.getInstance().flag == 1)
            {
                // Removing only this component stops the scrolling once the game ends, but leaves
                // the background objects on screen.
                Destroy(GetComponent<BgController>());
            }
            if (GamePlayController.getInstance().getState() != GamePlayController.PLAYING)
            {
                return;
            }
        }
        _EventSlide();
    }
    private void _EventSlide()
    {
        float gameSpeed = 1;
        if(GamePlayController.getInstance() != null)
        {
            gameSpeed = GamePlayController.getInstance().getSpeed();
        }
        slide(Bg1, gameSpeed);
        slide(Bg2, gameSpeed);
        slide(Bg3, gameSpeed);

    }
    Sprite randomType()
    {
        if (Random.Range(0, 2) == 1)
        {
            return type1;
        }
        else
        {
            return type2;
        }
    }
    void slide(GameObject bg,float gameSpeed)
    {
        Vector3 v3 = bg.transform.localPosition;
        // Uses the field speed (2.5). It moves a fixed step per frame, and a
        // lower gameSpeed gives a bigger step: 2.5 / (1 × 50) = 0.05 at the start, 2.5 / (0.4 ×
        // 50) = 0.125 at the floor.
        v3.y -= speed / (gameSpeed * 50);
        bg.transform.localPosition = v3;
        if (bg.transform.localPosition.y < -19.17f)
        {
            // 57.51 is three times 19.17. Adding it keeps the overshoot, so the three tiles stay
            // evenly spaced after wrapping.
            bg.transform.localPosition = new Vector3(bg.transform.localPosition.x, 57.51f + bg.transform.localPosition.y, bg.transform.localPosition.z);
            bg.GetComponent<SpriteRenderer>().sprite = randomType();
        }
    }

}
