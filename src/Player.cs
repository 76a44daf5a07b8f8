/*
 * Moves the player inside its Limites each physics step. On Space, it either starts a building
 * transition or steps an NPC chat through GameMaster. Trigger callbacks record the building or NPC
 * in range. Movement pauses while bTransicion or bHablando is set.
 */
using UnityEngine;


public class Player : MonoBehaviour
{
    public GameMaster gameMaster;
    public GameObject controldemusica;
    public Camara camara;
    public float fVel;
    public Limites limites;
    public GameObject goDialogo;

    public GameObject goEdificio;
    public GameObject goNPC;

    public Animator animator;
    public SpriteRenderer sprite;

    //Bool para saber cuando estamos en cutscene o chat NPC
    private bool bTransicion;
    private bool bHablando;



    // Update is called once per frame
    void Update()
    {
        //Entrada de edificio
        if (Input.GetKeyDown(KeyCode.Space) && goEdificio != null && camara.canvasGroup.alpha == 0)
        {
            // This branch needs the fade canvas to be fully clear, with alpha exactly 0. It wins
            // over the NPC branch when both are in range.
            bTransicion = true;
            controldemusica.GetComponent<controlmusica>().puerta();
            camara.fundido();
        }
        //entrada chat NPC
        else if (Input.GetKeyDown(KeyCode.Space) && goNPC != null && !bHablando)
        {

            // The first Space opens the chat, and later presses only advance it. The chat ends
            // when GameMaster calls salirChat.
            bHablando = true;
            controldemusica.GetComponent<controlmusica>().conversacion();
            goNPC.GetComponent<NPC>().mostrarCuadro();
            goDialogo.SetActive(true);
            gameMaster.entradaChat(goNPC.GetComponent<NPC>().iIndice);

        }
        else if (bHablando && Input.GetKeyDown(KeyCode.Space))
        {
            controldemusica.GetComponent<controlmusica>().conversacion();
            gameMaster.entradaChat(goNPC.GetComponent<NPC>().iIndice);
        }

        // This check runs every frame. The area switch happens on the first frame that alpha is
        // exactly 1, and clearing bTransicion makes it run only once.
        if (bTransicion && camara.canvasGroup.alpha == 1)
        {
            goEdificio.GetComponent<Lugar>().cambiarLugar(this, camara);
            controldemusica.GetComponent<controlmusica>().puerta();
            camara.limpiar();
            bTransicion = false;
        }
    }

    private void FixedUpdate()
    {
        if (!bTransicion && !bHablando)
        {
            movimiento();
        }
    }
    
     public void movimiento()
    {
        //movimiento del player y la puesta en limites del mismo
        //----------
        float fTempY = transform.position.y + Input.GetAxis("Vertical") * fVel * Time.deltaTime *0.4f;

        fTempY = Mathf.Clamp(fTempY, limites.fLimInferior, limites.fLimSuperior);
        float fTempX;
        
        if (Input.GetKey(KeyCode.LeftShift))
        {
            // LeftShift multiplies horizontal speed by 1.8, so with the same numbers the step is
            // 0.18 instead of 0.1.
            fTempX = transform.position.x + Input.GetAxis("Horizontal") * fVel * 1.8f * Time.deltaTime;
        }
        else
        {
            fTempX = transform.position.x + Input.GetAxis("Horizontal") * fVel * Time.deltaTime;
        }

        // Walking sound and animation follow only the arrow keys. Any other input on the axes
        // still moves the player.
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow))
        {
            controldemusica.GetComponent<controlmusica>().caminarpositivo();
            if (Input.GetAxis("Horizontal") < 0)
            {
                sprite.flipX = true;
            }
            else if (Input.GetAxis("Horizontal") > 0)
            {
                sprite.flipX = false;
            }
            if(Input.GetKey(KeyCode.LeftShift) && (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow))){
                animator.SetBool("Correr", true);
            }
            else
            {
                animator.SetBool("Correr", false);
                animator.SetBool("Movimiento", true);
            }
            
        }
        else
        {
            controldemusica.GetComponent<controlmusica>().caminarnegativo();
            animator.SetBool("Correr", false);
            animator.SetBool("Movimiento", false);

        }

        fTempX = Mathf.Clamp(fTempX, limites.fLimIzq, limites.fLimDer);
        transform.position = new Vector3(fTempX, fTempY);
        //----------
    }


    public void salirChat()
    {
        bHablando = false;
        goDialogo.SetActive(false);
    }


    private void OnTriggerStay2D(Collider2D collider)
    {
        if(collider.tag == "Edificio")
        {
            goEdificio = collider.gameObject;
        }

        if (collider.tag == "NPC")
        {
            goNPC = collider.gameObject;
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        // Leaving any trigger clears both references. OnTriggerStay2D sets them again on the next
        // physics step if another trigger still overlaps.
        goEdificio = null;
        goNPC = null;
    }
}
