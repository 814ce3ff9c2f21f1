/*
 * Adds life to a player entering its trigger, then destroys itself.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{
    public int life;

    void OnTriggerEnter(Collider col){
        if(col.transform.tag == "Player"){
            col.gameObject.GetComponent<MovePlayer>().vida+=life;
            Destroy(gameObject);
        }
    }
}
