/*
 * Runs the level-end sequence after anything enters its trigger: the trigger disables itself, the
 * music objects swap, and player input is turned off. Each frame the player is lowered until
 * grounded, then walked forward at 6 units per second until its z reaches the door's z. At that
 * point the finish text shows, and c loads the scene Mario.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Pole : MonoBehaviour
{
    public GameObject Texto, MusicaDeConclusao, MusicaDeFundo;
    public Transform player;
    public Transform porta;
    private bool eventos;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(eventos == true){
            MusicaDeConclusao.SetActive(true);
            MusicaDeFundo.SetActive(false);

            player.GetComponent<MovePlayer>().controles = false;
            if(player.GetComponent<MovePlayer>().noChao == true){
                if(player.position.z >= porta.position.z){
                    player.GetComponent<MovePlayer>().animacao.Play("parado");
                    Texto.GetComponent<Text>().text = "- Fase Concluída -";
                    Texto.SetActive(true);

                    if(Input.GetKey("c")){
                        SceneManager.LoadScene("Mario");
                    }
                }else{
                    player.GetComponent<MovePlayer>().animacao.Play("correndo");
                    player.GetComponent<Rigidbody>().MovePosition(player.position + player.forward * 6 * Time.deltaTime);
                }
            }else{
                player.GetComponent<Rigidbody>().MovePosition(player.position - player.up * 1 * Time.deltaTime);
            }
        }
    }

    void OnTriggerEnter(Collider col){
        // Any collider starts the sequence, not just the player; disabling the collider keeps it
        // from firing again.
        eventos = true;
        GetComponent<Collider>().enabled = false;
    }
}
