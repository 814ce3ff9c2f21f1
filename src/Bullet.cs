using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float tempoMax, velocidade;
    public int dano;
    private Rigidbody rb;
    private float tp;
    public AudioClip SE;

    void Start()
    {
        tp = 0;
        rb = gameObject.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // Velocity is set again every frame until tempoMax has passed, so drag or collisions
        // cannot slow the bullet.
        if(tp < tempoMax){
            rb.velocity = transform.forward*velocidade;
        }else{
            Destroy(gameObject); 
        }
        tp+=Time.deltaTime;
    }

    void OnTriggerEnter(Collider col){
        if(col.gameObject.tag == "Player"){
            // Assumes objects tagged Player carry MovePlayer and those tagged Enemy carry EnmLife.
            col.gameObject.GetComponent<MovePlayer>().vida-=dano;
        }

        if(col.gameObject.tag == "Enemy"){
            col.gameObject.GetComponent<EnmLife>().Vida-=dano;
        }

        if(SE != null){
            // Played from an object of its own, so the bullet's going doesn't cut it off.
            AudioSource.PlayClipAtPoint(SE, transform.position);
        }
        
        Destroy(gameObject);
    }
}
