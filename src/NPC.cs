/*
 * Holds an NPC's chat index and shows or hides its dialogue box.
 */
using UnityEngine;

public class NPC : MonoBehaviour
{
    public int iIndice;
    public GameObject goDialogo;

    public void mostrarCuadro()
    {
        goDialogo.SetActive(true);
    }

    public void ocultarCuadro()
    {
        goDialogo.SetActive(false);
    }
}
