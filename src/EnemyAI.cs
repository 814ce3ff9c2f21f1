using UnityEngine;

public class EnemyAI : MonoBehaviour
{
    //Essa classe dá o comportamento do inimigo
    //O inimigo é facilmente modificável desde 
    //a velocidade e o dano

    public Transform alvo, LocalDaArma;
    public float velocidade, tempo, tempoMax, distancia;
    public int tipoInimigo, dano;
    public AudioClip[] SE;
    public AudioSource AS;
    public GameObject[] arma;
    private Rigidbody rb;
    public bool inverterDirecao;

    // Start is called before the first frame update
    void Start()
    {
        AS = gameObject.GetComponent<AudioSource>();
        rb = gameObject.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // Type 0 does nothing here; 1 patrols, 2 shoots, 3 patrols and jumps when the player
        // presses x.
        TipoInimigo(tipoInimigo);

        // While dead or of type 0, SE[1] starts when SE holds it and it isn't already playing.
        if(gameObject.GetComponent<EnmLife>().Vida > 0 && tipoInimigo != 0){
            gameObject.SetActive(true);
        }
        else if(SE.Length > 1 && (AS.clip != SE[1] || !AS.isPlaying)){
            AS.clip = SE[1];
            AS.Play();
        }
    }

    void TipoInimigo(int tipo){
        Quaternion rot = transform.rotation;

        //Vai para o lado desejado e muda de direção caso esteja muito perto
        if(tipo == 1){
            // Walks for tempoMax seconds, turns around, and starts the timer again, so each leg
            // lasts about the same time.
            if(tempo<=tempoMax){
                rb.MovePosition(transform.position + transform.forward * velocidade * Time.deltaTime);
            }else{
                inverterDirecao = !inverterDirecao;
                tempo = 0;
            }
            tempo += 1f*Time.deltaTime;

            if(inverterDirecao){
                rot.y = 0;
            }else{
                rot.y = 180;
            }
            transform.rotation = rot;
        }

        //Atira no player 
        if(tipo == 2){
            if(Vector3.Distance(alvo.position, transform.position) <= distancia){
                // Fires once tempo reaches tempoMax and only while the target is within range
                // distancia.
                if(tempo >= tempoMax){
                    Instantiate(arma[0], LocalDaArma.position, transform.rotation);
                    tempo = 0;
                    // SE must have at least three entries for a shooter.
                    AS.clip = SE[2];
                    AS.Play();
                }
                tempo += 1f*Time.deltaTime;
                transform.LookAt(alvo);
            }
        }

        if(tipo == 3){
            if(tempo <= tempoMax){
                rb.MovePosition(transform.position + transform.forward * velocidade * Time.deltaTime);
            }else{
                inverterDirecao = !inverterDirecao;
                tempo = 0;
            }

            if(Input.GetKeyDown("x") && Physics.Raycast(transform.position, -transform.up, (GetComponent<CapsuleCollider>().height/2) + 0.05f)){
                // The impulse is scaled by mass, so the jump speed is 1.5 times velocidade
                // whatever the mass.
                rb.AddForce(transform.up*1.5f*velocidade*rb.mass,ForceMode.Impulse);
            }
            tempo += 1f*Time.deltaTime;

            if(inverterDirecao){
                rot.y = 0;
            }else{
                rot.y = 180;
            }
            transform.rotation = rot;
        }
    }

    void OnCollisionEnter(Collision col){
        if(col.transform.tag == "Player"){
            col.gameObject.GetComponent<MovePlayer>().vida-=dano;

            if(SE.Length != 0){
                AS.clip = SE[0];
                AS.Play();
            }
        }
    }
}
