/*
 * Moves the player to another area. It hides the current object, shows the next one, sets the main
 * camera's orthographic size, copies these limits into the player's, and sets the camera's target
 * height.
 */
using UnityEngine;

public class Lugar : MonoBehaviour
{

    public GameObject goActual;
    public GameObject goSiguiente;
    public Limites limites;
    public float fYCam;
    public float fCamSize;


    public void cambiarLugar(Player player, Camara camara)
    {
        goActual.SetActive(false);
        goSiguiente.SetActive(true);
        Camera.main.orthographicSize = fCamSize;
        player.limites.reasignarLimites(limites.fLimIzq, limites.fLimDer, limites.fLimSuperior, limites.fLimInferior);
        camara.vTempPos = new Vector3(camara.vTempPos.x, fYCam, camara.vTempPos.z);
    }
}
