using UnityEngine;

public class Spider : MonoBehaviour
{
    public float velocidade;
    public bool MudarDirecao;

    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {

        Quaternion rot;
        
        // Turning happens only when something lies within 0.5 units ahead; that frame it flips
        // direction without moving.
        if(Physics.Raycast(transform.position, transform.forward, 0.5f)){
            MudarDirecao = !MudarDirecao;
        }else{
            rb.MovePosition(transform.position + transform.forward * velocidade * Time.deltaTime);
        }

        if(MudarDirecao == true){
            rot = Quaternion.Euler(0,0,0);
        }else{
            rot = Quaternion.Euler(0,180,0);
        }
        transform.rotation = rot;
    }

    void OnCollisionEnter(Collision col){
        if(col.transform.tag == "Player"){
            // A landing more than 0.2 units above the spider's centre counts as a stomp: the
            // player is bounced upward and the spider is removed.
            if(col.transform.position.y > transform.position.y+0.2f){
                col.rigidbody.velocity = col.transform.up * 6; 
                Destroy(gameObject);
            }else{
                //Puxado para trás pelo inimigo + tomada de dano
                col.transform.GetComponent<MovePlayer>().stun = true;
                col.transform.GetComponent<MovePlayer>().vida -= 1;
                // The spider faces 0 or 180, so its yaw times 180 is whole turns: the player keeps
                // its heading, and transform.forward times -5 pushes it back.
                col.transform.rotation = Quaternion.Euler(0,col.transform.eulerAngles.y - transform.eulerAngles.y*180,0);
                col.rigidbody.velocity = col.transform.forward*-5+transform.up*1.5f;
            }
        }
    }
}
