/*
 * Holds a rectangle of world limits that Player clamps its position to. Lugar overwrites these
 * values through reasignarLimites. When bDibujarLim is set, the rectangle is drawn as four red
 * Scene-view lines.
 */
using UnityEngine;

public class Limites : MonoBehaviour
{
    public float fLimIzq;
    public float fLimDer;
    public float fLimSuperior;
    public float fLimInferior;
    public bool bDibujarLim;

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        if (bDibujarLim)
        {
            // Each corner is x along the right axis plus y along the up axis, so z stays 0. The
            // four lines are the top, bottom, left and right edges.
            Gizmos.DrawLine((Vector3.right * fLimIzq) + (Vector3.up * fLimSuperior), (Vector3.right * fLimDer) + (Vector3.up * fLimSuperior));
            Gizmos.DrawLine((Vector3.right * fLimIzq) + (Vector3.up * fLimInferior), (Vector3.right * fLimDer) + (Vector3.up * fLimInferior));
            Gizmos.DrawLine((Vector3.right * fLimIzq) + (Vector3.up * fLimInferior), (Vector3.right * fLimIzq) + (Vector3.up * fLimSuperior));
            Gizmos.DrawLine((Vector3.right * fLimDer) + (Vector3.up * fLimInferior), (Vector3.right * fLimDer) + (Vector3.up * fLimSuperior));
        }
    }

    public void reasignarLimites(float izq, float der, float arriba, float abajo)
    {
        this.fLimIzq = izq;
        this.fLimDer = der;
        this.fLimSuperior = arriba;
        this.fLimInferior = abajo;
    }

}
