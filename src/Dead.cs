using UnityEngine;
using UnityEngine.SceneManagement;

public class Dead : MonoBehaviour
{
    public string NomeCena;
    private float tempo;
    public GameObject TelaDeGameOver, MusicaDeGameOver;

    void Update()
    {
        GameOver(GameObject.FindWithTag("Player").GetComponent<MovePlayer>().vida);
    }

    void GameOver(int vida){
        if(vida<=0){
            MusicaDeGameOver.SetActive(true);
            // Looks BGM up by name every frame; once it is deactivated, Find returns null and it is left off.
            GameObject.Find("BGM")?.SetActive(false);
            if(tempo>2){
                TelaDeGameOver.SetActive(true);
                if(Input.GetKey("c")){
                    SceneManager.LoadScene(NomeCena);
                }
            }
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
