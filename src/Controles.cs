/*
 * Turns, walks and jumps a Rigidbody character from the arrow and x keys, after refreshing ground
 * and front raycast flags. Update runs Auxiliares first so Movimentacao sees the current noChao.
 * Once vida is zero or below, Auxiliares clears controles and turns off the mesh, physics and
 * collider, which stops Movimentacao from then on.
 */
using UnityEngine;

public class Controles : MonoBehaviour
{
    public float velocidade;
    public bool noChao, inimigoProximo;
    public int vida = 1;
    public bool controles = true;
    public AudioClip[] SE;
    private AudioSource AS;

    private Rigidbody rbody;
    private RaycastHit obj;

    // Start is called before the first frame update
    void Start()
    {
        rbody = gameObject.GetComponent<Rigidbody>();
        AS = gameObject.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        Auxiliares();
        if(controles == true){
            Movimentacao();
        }
    }

    public void Movimentacao(){
        Quaternion rot = transform.rotation;
        if(Input.GetKey("right")){
            rot.y = 0;
        }
        if(Input.GetKey("left")){
            rot.y = 180;
        }
        transform.rotation = rot;

        //Parar Movimento
        if(noChao == false && Physics.Raycast(transform.position, transform.forward, 1)){
            // While airborne with a collider within 1 unit ahead, the sideways move is skipped, so
            // the body does not press into the wall.
            return;
        }

        //Faz o Player se mover
        if(Input.GetKey("left") || Input.GetKey("right")){
            rbody.MovePosition(transform.position + transform.forward * velocidade * Time.deltaTime);
        }

        //Pulo do player
        if(Input.GetKeyDown("x") && noChao == true){
            // Sets the velocity to 16 straight up (8 × 2), replacing any falling speed.
            rbody.velocity = transform.up*8f*2f;
        }
    }

    public void Auxiliares(){
        // The ray reaches half the capsule height plus 0.1 from the transform position; a height
        // of 2 gives 1.1.
        noChao = Physics.Raycast(transform.position, -transform.up, (GetComponent<CapsuleCollider>().height/2) + 0.1f);

        //O inimigo
        inimigoProximo = Physics.Raycast(transform.position + transform.up*0.5f, transform.forward, out obj, 4);

        //Morte
        if(vida <= 0){
            controles = false;
            gameObject.GetComponent<MeshRenderer>().enabled = false; 
            rbody.isKinematic = true;
            GetComponent<Collider>().enabled = false;
        }
    }
}
