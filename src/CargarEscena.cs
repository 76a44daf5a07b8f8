/*
 * Once cargarEscena hides p1, shows p2 and sets cambio, Update adds up frame time and loads the
 * scene named by escena when the total reaches 10 seconds. salir quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CargarEscena : MonoBehaviour
{
    bool cambio;
    float cont;
    public string escena;
    public GameObject p1;
    public GameObject p2;
    void Update()
    {
        if (cambio)
        {
            cont = cont + Time.deltaTime;
            if (cont >= 10)
            {
                SceneManager.LoadScene(escena);
            }
        }
    }

    public void cargarEscena()
    {
        p1.SetActive(false);
        p2.SetActive(true);
        cambio = true;
    }

    public void salir()
    {
        Application.Quit();
    }
}
