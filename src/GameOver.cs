/*
 * Checks the player's MovePlayer.vida every frame. At zero or below it swaps the music objects,
 * shows the game-over screen once more than 2 seconds have passed, and reloads NomeCena while c is
 * held. A player touching it gets vida 0; anything else is destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
    public string NomeCena;
    private float tempo;
    public GameObject TelaDeGameOver, MusicaDeGameOver, MusicaDeFundo;

    void Update()
    {
        Game_Over(GameObject.FindWithTag("Player").GetComponent<MovePlayer>().vida);
    }

    void Game_Over(int vida){
        if(vida<=0){
            MusicaDeGameOver.SetActive(true);
            MusicaDeFundo.SetActive(false);

            if(tempo>2){
                TelaDeGameOver.SetActive(true);
                if(Input.GetKey("c")){
                    SceneManager.LoadScene(NomeCena);
                }
            }
            // tempo grows only while the player is dead.
            tempo += 1f*Time.deltaTime;
        }
    }

    void OnCollisionEnter(Collision col){
        if(col.transform.tag == "Player"){
            col.gameObject.GetComponent<MovePlayer>().vida = 0;
        }else{
            Destroy(col.gameObject);
        }
    }
}
