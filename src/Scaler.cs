/*
 * Stretches this sprite to exactly cover the main orthographic camera's view.
 */
using UnityEngine;

public class Scaler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        Vector3 scale = transform.localScale;
        var height = sr.bounds.size.y;
        var width = sr.bounds.size.x;
        // Example: size 5 on a 1080x1920 screen gives 10 by 5.625 world units, so a 2-unit-tall
        // sprite at scale 1 gets scale.y 5.
        float worldHeight = Camera.main.orthographicSize * 2;
        float worldWidth = worldHeight * Screen.width / Screen.height;
        scale.y = worldHeight / height;
        scale.x = worldWidth / width;
        transform.localScale = scale;
    }
}
