/*
 * On player entry, hides all listed scenery, then shows cenarioP.
 */
using UnityEngine;

public class ShowScenary : MonoBehaviour
{
    //O nome ja diz tudo
    public Transform cenarioP;
    public Transform[] cenarios;

    void OnTriggerEnter(Collider col){
        if(col.transform.tag == "Player"){
            for(int i = 0; i<cenarios.Length; i++){
                cenarios[i].gameObject.SetActive(false);
            }

            // Done after the loop, so cenarioP ends up active even if it is also listed in
            // cenarios.
            if(cenarioP != null){
                cenarioP.gameObject.SetActive(true);
            }
        }
    }
}
