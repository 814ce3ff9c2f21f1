/*
 * Reacts when the player collides and a ray 2 units up from the player hits a collider: a box
 * shows its item, anything else is destroyed.
 */
using UnityEngine;

public class Box : MonoBehaviour
{
    public bool isBox, active;

    public GameObject item;
    public Material mat;

    void Update()
    {
        if(active == true){
            GetComponent<MeshRenderer>().material = mat;

            item.SetActive(true); 

            // Removes only this script, so the object keeps the new material.
            Destroy(this); 
        }
    }

    void OnCollisionEnter(Collision col){
        if(col.transform.tag == "Player"  && Physics.Raycast(col.transform.position,col.transform.up,2)){
            if(isBox == true){
                active = isBox;
            }else{
                Destroy(gameObject);
            }
        }
    }
}
