/*
 * Drives the player's Rigidbody from the arrow keys and x, plays its animations, and shows vida in
 * a UI text each frame. Update runs Auxiliares first to refresh noChao, count down stun and handle
 * death. It then runs Animacoes while controles is on, and Movimentacao while vida is above zero.
 * Other scripts write vida, stun and controles directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovePlayer : MonoBehaviour
{
    public Text txt;
    public float velocidade = 6;
    public int vida = 1;
    private float tp;
    public bool controles = true, noChao, stun;
    public Animation animacao;
    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody>();
        animacao = gameObject.GetComponent<Animation>();
    }

    // Update is called once per frame
    void Update()
    {
        Auxiliares();

        if(controles == true){
            Animacoes();
        }
        if(vida>0){
            Movimentacao();
        }

        txt.text = vida.ToString();
    }

    public void Movimentacao(){ 
        // Stun and controles both block input; Auxiliares clears stun after 0.5 seconds.
        if(stun == true || controles == false){
            return;
        }
        Quaternion rot = transform.rotation;
        if(Input.GetKey("right")){
            rot.y = 0;
        }
        if(Input.GetKey("left")){
            rot.y = 180;
        }
        transform.rotation = rot;

        //Pulo do player
        if(Input.GetKeyDown("x") && noChao == true){
            // Jump speed scales with velocidade: the default 6 gives 9 units per second upward,
            // overwriting the current velocity.
            rb.velocity = transform.up*velocidade*1.5f;
        }
        Vector3 mover = transform.position + transform.forward * velocidade * Time.deltaTime;
        if(Input.GetKey("left") || Input.GetKey("right")){
            rb.MovePosition(mover);
        }
    }

    public void Auxiliares(){
        // The ground check is a fixed 0.2-unit ray down from the transform position.
        noChao = Physics.Raycast(transform.position, -transform.up, 0.2f);

        if(stun == true){ //Paraliza os controles do player
            // tp counts up from 0 while stunned; at 0.5 stun ends and tp resets for the next stun.
            if(tp >= 0.5f){
                stun = false;
                tp = 0;
            }else{
                tp += 1f* Time.deltaTime;
            }
        }

        // While dead, the body rises 3 units per second, the camera's follow script is switched
        // off, and the collider is disabled so the body passes through everything.
        if(vida<= 0){
            rb.MovePosition(transform.position + transform.up * 3 * Time.deltaTime);
            GameObject.Find("Main Camera").GetComponent<MyCam>().enabled = false;
            GetComponent<Collider>().enabled = false;
        }
    }

    public void Animacoes(){
        if(vida <= 0){
            animacao.Play("pulo");
            return;
        }

        if(noChao == false){
            animacao.Play("pulo");
            return;
        }

        if(Input.GetKey("left") || Input.GetKey("right")){
            animacao.Play("correndo");
        }else{
            animacao.Play("parado");
        }
    }
}
