/*
 * On start, resets the volume to unit scale and a local Y of 0, insets its collider by 0.2 on X
 * and Z with a height of 3, and moves it to layer 12.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.SceneManagement;

public class DecorationBlockVolume : MonoBehaviour {
    
    
    public BoxCollider boxCollider;
    
    void Start(){
        transform.localScale = Vector3.one;
        transform.localPosition = new Vector3(transform.localPosition.x,0,transform.localPosition.z);

        boxCollider.size = new Vector3(boxCollider.size.x-0.2f, 3, boxCollider.size.z-0.2f);
        gameObject.layer = 12;
    }

}
