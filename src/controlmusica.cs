using UnityEngine;

public class controlmusica : MonoBehaviour
{
    public AudioSource intro;
    public AudioSource loopeado;
    public AudioSource apertura;
    public AudioSource caminado;
    public AudioSource hablar;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// These wrappers are called from Player; caminarpositivo runs every physics step while arrows
    /// are held, so it starts the walk sound only when it isn't already playing.
    /// </summary>
    public void puerta()
    {
        apertura.Play();
    }
    public void conversacion()
    {
        hablar.Play();
    }
    public void caminarpositivo()
    {
        if (!caminado.isPlaying) caminado.Play();
    }
    public void caminarnegativo()
    {
        caminado.Stop();
    }
}
