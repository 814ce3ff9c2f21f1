using UnityEngine;

public class EnmLife : MonoBehaviour
{
    public float Vida, VidaMax;

    // Start is called before the first frame update
    void Start()
    {
        Vida = VidaMax;
    }

    // Update is called once per frame
    void Update()
    {
        //Essa parte é a mais importante da classe,
        //dá vida ao inimigo e é responsável pela sua 'morte'
        if(!this.gameObject.activeSelf){
            // Refills life while the object is inactive.
            Vida = VidaMax;
        }

        if(Vida <= 0){
            // A disabled object stops running Update, so the refill above takes effect only if
            // something else runs it.
            this.gameObject.SetActive(false);
        }
    }
}
