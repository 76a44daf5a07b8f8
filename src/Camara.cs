/*
 * Each physics step, eases the camera toward its target's x position, held between fLimIzq and
 * fLimDer, at a stored height and depth. It also fires the "Fundido" and "Limpiar" animator
 * triggers when Player asks for them.
 */
using UnityEngine;

public class Camara : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public Animator animator;
    public Transform tTarget;
    public float fVel;
    public Vector3 vTempPos;
    public int z;
    public float fLimIzq;
    public float fLimDer;


    // Update is called once per frame
    void Update()
    {
        
    }

    private void FixedUpdate()
    {
        seguimiento();
    }

    public void seguimiento()
    {
        

        // The y value is carried over from vTempPos, so it only changes when another script sets
        // it, such as Lugar. The z value always comes from z.
        vTempPos = new Vector3(tTarget.position.x, vTempPos.y, z);
        if (tTarget.position.x < fLimDer && tTarget.position.x > fLimIzq)
        {
            vTempPos.x = tTarget.position.x;
        }
        else if (tTarget.position.x > fLimDer)
        {
            vTempPos.x = fLimDer;
        }
        else if (tTarget.position.x < fLimIzq)
        {
            vTempPos.x = fLimIzq;
        }
        

        // Lerp moves the camera part of the way each step. For example, with fVel 5 and a 0.02 s
        // step, t is 0.1, so it covers 10% of the remaining distance.
        transform.position = Vector3.Lerp(transform.position, vTempPos, Time.deltaTime * fVel);
    }


    public void fundido()
    {
        animator.SetTrigger("Fundido");
    }

    public void limpiar()
    {
        animator.SetTrigger("Limpiar");
    }
}
