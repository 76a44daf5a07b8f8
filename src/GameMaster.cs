using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameMaster : MonoBehaviour
{
    
    public static GameMaster current;
    public GameObject[] personajes = new GameObject[5];
    
    public Player player;

    public int relacionmeta;
    public int dia;
    public string mes;
    public float tiempo;
    public float noche;


    public Text[] textostotales = new Text[180];
    public Text[] NPChats = new Text[5];
    public int[] contadores = new int[5];
    
    public Text Pchat;
    
    public int[] limites = new int[5];
    public Text[,] NPC = new Text[5, 40];

    public int[] altostotales = new int[25];
    public int[,] altos = new int[5, 5];
    public int[] puntos = new int[5];


    public GameObject[] objetostotales = new GameObject[25];
    public GameObject[,] objs = new GameObject[5, 5];


    public int chatactual;
    public int numerodetexto;
    public int numerototal;
    public int numeroobjeto;
    
    // Start is called before the first frame update
    void Start()
    {
        rellenar();
        current = this;
        tiempo = 0;
    }
    
    /// <summary>
    /// Splits the flat inspector arrays into per-character rows; textostotales is consumed in order
    /// using limites as each row's length.
    /// </summary>
    void rellenar()
    {
        for (int a=0;a<5;a++)
        {
            for (int s=0;s<limites[a];s++)
            {
                NPC[a,s] = textostotales[numerodetexto];
                numerodetexto++;
            }
        }

        // Each character gets five entries, so altostotales and objetostotales must hold 25 items
        // laid out character by character.
        for (int u = 0; u < 5; u++)
        {
            for (int y = 0; y < 5; y++)
            {
                altos[u, y] = altostotales[numerototal];
                numerototal++;
            }
        }

        for (int p=0;p<5;p++)
        {
            for(int o=0;o<5;o++)
            {
                objs[p,o] = objetostotales[numeroobjeto];
                numeroobjeto++;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

        //reloj
        tiempo = tiempo + Time.deltaTime;
        // Passing noche seconds advances the day; after day 30 it wraps to 1 and the month string
        // is set.
        if (tiempo >= noche)
        {
            // cambiodia runs before dia++, so it sees the day that is ending.
            cambiodia();
            dia++;
            tiempo = 0;
            if (dia >= 31)
            {
                dia = 1;
                mes = "Agosto";
            }
        }

    }

    //logica del cambio de dia, se puede activar eventos relacionado a el
    public void cambiodia()
    {
        if (dia == 16)
        {
            final();
        }
    }


    //Control de la carga de escenas
    public void entrarLugar(string lugar)
    {
        SceneManager.LoadScene(lugar);
    }

    //Control de la carga de chats
    public void entradaChat(int recibe)
    {
        chatactual = recibe;
        // When the line counter reaches the current stop value, the next object for this character
        // unlocks and the chat closes; the stop point then moves on. Once all five are reached, the chat
        // just closes.
        if (puntos[chatactual] == 5)
        {
            salidaChat();
        }
        else if(contadores[chatactual] == altos[chatactual, puntos[chatactual]])
        {
            NPChats[chatactual].text = "";
            Pchat.text = "";
            objs[chatactual, puntos[chatactual]].SetActive(true);
            puntos[chatactual]++;
            salidaChat();
        }
        else if (contadores[chatactual] % 2 == 0)
        {
            NPChats[chatactual].text = NPC[chatactual, contadores[chatactual]].text;
            contadores[chatactual]++;
        }
        else
        {
            Pchat.text = NPC[chatactual, contadores[chatactual]].text;
            contadores[chatactual]++;
        }
        
    }


    public void salidaChat()
    {
        // Hides the parent of the character's text box, then frees the player to move again.
        NPChats[chatactual].transform.parent.gameObject.SetActive(false);
        player.salirChat();
    }


    public void final()
    {
    }
}
