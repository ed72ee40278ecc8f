using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(DestroyAfterWait());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Removes this object 1.5 seconds after Start. The wait uses scaled time, so it stalls while
    /// Time.timeScale is 0.
    /// </summary>
    IEnumerator DestroyAfterWait()
    {
        yield return new WaitForSeconds(1.5f);
        Destroy(this.gameObject);
    }
}
