using UnityEngine;

//Dá vida ao personagem

public class Life : MonoBehaviour
{
    public float vel;
    public int life;
    public AudioClip SE;

    // Update is called once per frame
    void Update()
    {
        //gira
        transform.Rotate(0,vel*Time.deltaTime, 0);
    }

    //Colisção com o player
    void OnTriggerEnter(Collider col){
        if(col.transform.tag == "Player"){
            col.GetComponent<MovePlayer>().vida+=life;

            AudioSource.PlayClipAtPoint(SE, transform.position);

            Destroy(gameObject);
        }
    }
}
