using UnityEngine;

public class MyCam : MonoBehaviour
{
    public Transform alvo;
    public float dist, alt;

    // Update is called once per frame
    void Update()
    {
        //Foca na câmera
        transform.position = alvo.position - transform.forward*dist + transform.up*alt;
    }
}
