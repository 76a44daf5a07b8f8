/*
 * Reads one text command at a time and turns it into held keys and a frame count, a click on a
 * named object, or a gizmo dump, then steps that many fixed frames. Each frame sends Start once
 * after a load, then FixedUpdate, the player's trigger messages, Update, advances the fade and the
 * clock, and finally swaps the scene if a script asked for one. Cargar rebuilds the objetos list
 * from scratch and resets player, camara and the set of touched colliders. Triggers and Fundido do
 * nothing until the town sets player and camara. Estado reads the resulting state back as one
 * line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// La parte de Unity: arma las dos escenas en código, como las uniría el inspector, corre los frames,
/// da las teclas, manda los mensajes de trigger y reproduce el fundido.
/// </summary>
public class Ejemplo
{
    /// <summary>
    /// Name of the second scene: Cargar accepts only this and "Menu", and ArmarMenu gives it to the
    /// menu as its target.
    /// </summary>
    public const string Pueblo = "Pueblo";
    /// <summary>
    /// Words a line may contain; any other word that is not a number cancels the whole line in
    /// Linea.
    /// </summary>
    static readonly Dictionary<string, KeyCode> teclas = new Dictionary<string, KeyCode>
    {
        ["izquierda"] = KeyCode.LeftArrow, ["derecha"] = KeyCode.RightArrow, ["arriba"] = KeyCode.UpArrow,
        ["abajo"] = KeyCode.DownArrow, ["shift"] = KeyCode.LeftShift, ["espacio"] = KeyCode.Space,
    };

    public List<GameObject> objetos;
    public string escena;
    public float tiempo;
    /// <summary>
    /// Set through Application.quitting; it stops Linea's frame loop early.
    /// </summary>
    public bool fin;
    public GameMaster gameMaster;
    public Player player;
    public Camara camara;
    /// <summary>
    /// Scene asked for through SceneManager.LoadScene during a frame; it is applied only at the end
    /// of that frame.
    /// </summary>
    string pendiente;
    /// <summary>
    /// Set by Cargar so that the next Frame sends Start exactly once.
    /// </summary>
    bool nueva;
    /// <summary>
    /// Colliders the player overlapped in the previous frame, kept to detect which ones it has
    /// left.
    /// </summary>
    readonly HashSet<Collider2D> dentro = new HashSet<Collider2D>();

    public Ejemplo()
    {
        // Fixed step of 0.02 s: 50 frames make one second, so 500 frames are ten seconds.
        Time.deltaTime = 0.02f;
        // LoadScene only records the name here; Frame performs the load after Update.
        SceneManager.loading += nombre => pendiente = nombre;
        Application.quitting += () => fin = true;
        Cargar("Menu");
    }

    public GameObject Buscar(string nombre) => objetos.Find(o => o.name == nombre);

    static bool Activo(GameObject go) => go.activeSelf && (go.transform.parent == null || Activo(go.transform.parent.gameObject));

    /// <summary>
    /// Teclas y cuántos frames mantenerlas ("derecha shift 50"), o "clic objeto método [argumento]", o "gizmos".
    /// </summary>
    public void Linea(string linea)
    {
        // An empty line gives no words, so the key loop below adds nothing and one frame runs with
        // no keys; that is how Linea("") advances exactly one frame.
        var p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (p.Length > 0 && p[0] == "clic")
        {
            Clic(p);
            return;
        }
        if (p.Length == 1 && p[0] == "gizmos")
        {
            Gizmos.lines.Clear();
            Todos("OnDrawGizmos");
            foreach (var l in Gizmos.lines) Console.WriteLine($"{l.color} {l.from} -> {l.to}");
            return;
        }
        var apretadas = new HashSet<KeyCode>();
        int frames = 1;
        foreach (var palabra in p)
        {
            // The last number wins: "derecha 5 10" holds right for 10 frames, and 0 or a negative
            // number runs no frame.
            if (int.TryParse(palabra, out var n)) frames = n;
            else if (teclas.TryGetValue(palabra, out var tecla)) apretadas.Add(tecla);
            else
            {
                Console.WriteLine($"No conozco \"{palabra}\": usa {string.Join(", ", teclas.Keys)}, un número, clic o gizmos.");
                return;
            }
        }
        // A script that quits the application ends the remaining frames of the line.
        for (int i = 0; i < frames && !fin; i++)
        {
            Input.held = apretadas;
            // Space counts as pressed only in the first frame of the line and as merely held
            // afterwards, so "espacio 3" fires GetKeyDown once; other keys are never pressed, only
            // held.
            Input.pressed = new HashSet<KeyCode>(apretadas.Where(t => i == 0 && t == KeyCode.Space));
            Frame();
        }
    }

    void Clic(string[] p)
    {
        // At least an object and a method are needed; a missing or unknown object prints the usage
        // text.
        var boton = p.Length > 2 ? Buscar(p[1]) : null;
        if (boton == null)
        {
            Console.WriteLine("Uso: clic objeto método [argumento]");
            return;
        }
        // The message reaches every component of that one object, and the optional fourth word is
        // passed as a string argument.
        boton.SendMessage(p[2], p.Length > 3 ? p[3] : null);
        // One empty frame follows so the click's effects are processed before the state is
        // printed.
        Linea("");
    }

    void Frame()
    {
        if (nueva) Todos("Start");
        nueva = false;
        Todos("FixedUpdate");
        // Triggers run after FixedUpdate and before Update, so Update sees the contacts caused by
        // this frame's movement.
        Triggers();
        Todos("Update");
        Fundido("Fundido", 1);
        Fundido("Limpiar", -1);
        tiempo += Time.deltaTime;
        // The scene is swapped last, so the rest of the frame finishes on the old scene and the
        // new one gets Start on the next frame.
        if (pendiente != null) Cargar(pendiente);
        pendiente = null;
    }

    void Todos(string metodo)
    {
        // The snapshot keeps objects created during a message out of this pass. Activo is
        // evaluated lazily, so an object deactivated earlier in the same pass is skipped.
        foreach (var go in objetos.ToArray().Where(Activo))
        {
            // Como Unity: el error de un script se muestra y el frame sigue.
            try { go.SendMessage(metodo); }
            catch (TargetInvocationException e) { Console.WriteLine($"{e.InnerException.GetType().Name}: {e.InnerException.Message}"); }
        }
    }

    // Cada puerta y personaje cubre de x - 1 a x + 1.
    void Triggers()
    {
        // The menu scene has no player, so no trigger messages are sent there.
        if (player == null) return;
        // Only the horizontal distance counts and y is ignored. With the player at x 0.8, both the
        // door at 0 and Ana at 1.5 are in range. The player has no Collider2D, so it never matches
        // itself.
        var encima = objetos.Where(o => Activo(o) && Math.Abs(o.transform.position.x - player.transform.position.x) <= 1)
            .Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
        foreach (var c in encima)
        {
            dentro.Add(c);
            // There is no separate enter message: OnTriggerStay2D is sent every frame while the
            // overlap lasts, and adding to the set again changes nothing.
            player.gameObject.SendMessage("OnTriggerStay2D", c);
        }
        // The copy is needed because dentro changes inside the loop. Colliders that went out of
        // range, or whose area was deactivated, get OnTriggerExit2D once.
        foreach (var c in dentro.Except(encima).ToList())
        {
            dentro.Remove(c);
            player.gameObject.SendMessage("OnTriggerExit2D", c);
        }
    }

    // El clip del fundido: medio segundo hasta alfa 1 con "Fundido", hasta 0 con "Limpiar".
    void Fundido(string trigger, float sentido)
    {
        if (camara == null || !camara.animator.GetBool(trigger)) return;
        var grupo = camara.canvasGroup;
        // Alpha moves by 2 per second, that is 0.04 per frame, so a full fade takes about 25
        // frames; the clamp keeps alpha within 0 to 1.
        grupo.alpha = Mathf.Clamp(grupo.alpha + sentido * Time.deltaTime * 2, 0, 1);
        // Thanks to the clamp the bound is reached exactly despite float steps, and resetting the
        // bool ends that fade.
        if (grupo.alpha == (sentido > 0 ? 1 : 0)) camara.animator.ResetTrigger(trigger);
    }

    void Cargar(string nombre)
    {
        // Unknown names only print the message, and the current scene stays as it is.
        if (nombre != "Menu" && nombre != Pueblo)
        {
            Console.WriteLine($"Scene '{nombre}' couldn't be loaded because it has not been added to the build settings.");
            return;
        }
        escena = nombre;
        // A new list drops the old scene. dentro is cleared so the old colliders get no exit
        // messages, and player and camara are cleared until the town sets them again.
        objetos = new List<GameObject>();
        dentro.Clear();
        player = null;
        camara = null;
        nueva = true;
        if (nombre == Pueblo) ArmarPueblo();
        else ArmarMenu();
    }

    /// <summary>
    /// Every object is created through here so that it lands in objetos. The position is set as
    /// given, not offset by the parent, and inactive objects are still listed.
    /// </summary>
    GameObject Objeto(string nombre, GameObject padre = null, float x = 0, float y = 0, bool activo = true)
    {
        var go = new GameObject(nombre);
        go.transform.parent = padre?.transform;
        go.transform.position = new Vector3(x, y);
        go.SetActive(activo);
        objetos.Add(go);
        return go;
    }

    void ArmarMenu()
    {
        var menu = Objeto("Menu").AddComponent<CargarEscena>();
        menu.escena = Pueblo;
        menu.p1 = Objeto("Principal", menu.gameObject);
        menu.p2 = Objeto("Cargando", menu.gameObject, activo: false);
    }

    void ArmarPueblo()
    {
        gameMaster = Objeto("GameMaster").AddComponent<GameMaster>();
        gameMaster.mes = "Julio";
        gameMaster.dia = 29;
        gameMaster.noche = 5;
        var musica = Objeto("Musica").AddComponent<controlmusica>();
        // Each public field of controlmusica gets its own child object, named after the field,
        // holding an AudioSource; the tests look sounds up by these names.
        foreach (var campo in typeof(controlmusica).GetFields())
            campo.SetValue(musica, Objeto(campo.Name, musica.gameObject).AddComponent<AudioSource>());

        var go = Objeto("Player", null, -3, -1);
        player = go.AddComponent<Player>();
        player.gameMaster = gameMaster;
        player.controldemusica = musica.gameObject;
        player.fVel = 5;
        player.limites = go.AddComponent<Limites>();
        player.goDialogo = Objeto("DialogoPlayer", go, activo: false);
        player.animator = go.AddComponent<Animator>();
        player.sprite = go.AddComponent<SpriteRenderer>();
        gameMaster.player = player;
        gameMaster.Pchat = Objeto("Pchat", player.goDialogo).AddComponent<Text>();

        var cam = Objeto("Camara");
        cam.transform.position = new Vector3(0, 0, -10);
        Camera.main = cam.AddComponent<Camera>();
        camara = cam.AddComponent<Camara>();
        camara.tTarget = go.transform;
        camara.fVel = 5;
        camara.z = -10;
        camara.fLimIzq = -2;
        camara.fLimDer = 8;
        camara.canvasGroup = cam.AddComponent<CanvasGroup>();
        // The town starts with alpha 0, overriding CanvasGroup's default of 1.
        camara.canvasGroup.alpha = 0;
        camara.animator = cam.AddComponent<Animator>();
        player.camara = camara;

        // The arguments are left, right, top and bottom. Only Calle starts active, and the
        // player's own Limites starts with Calle's bounds.
        var calle = Area("Calle", -6, 12, 0, -2, true);
        var interior = Area("Interior", -3, 3, 1, -1, false);
        player.limites.reasignarLimites(-6, 12, 0, -2);
        // Each door sits at x 0 as a child of its source area, so it disappears with that area.
        // The last two numbers become the door's fYCam and fCamSize: 3 and 3 going in, 0 and 5
        // coming back.
        Puerta(calle, interior, 3, 3);
        Puerta(interior, calle, 0, 5);
        Personaje(0, "Ana", 1.5f, new[] { "Hola, forastero.", "Hola, Ana.", "Toma esta llave.", "¡Gracias!" }, new[] { 2, 4, 4, 4, 4 }, "Llave", "Mapa", "Anillo", "Vela", "Libro");
        Personaje(1, "Beto", 6, new[] { "¿Buscas trabajo?", "Sí, Beto." }, new[] { 2, 2, 2, 2, 2 }, "Carta", "Pala", "Hacha", "Red", "Caña");
    }

    Limites Area(string nombre, float izq, float der, float arriba, float abajo, bool activa)
    {
        var limites = Objeto(nombre, activo: activa).AddComponent<Limites>();
        limites.reasignarLimites(izq, der, arriba, abajo);
        limites.bDibujarLim = true;
        return limites;
    }

    void Puerta(Limites desde, Limites hacia, float fYCam, float fCamSize)
    {
        var go = Objeto("Puerta" + hacia.gameObject.name, desde.gameObject);
        go.tag = "Edificio";
        go.AddComponent<Collider2D>();
        var lugar = go.AddComponent<Lugar>();
        lugar.goActual = desde.gameObject;
        lugar.goSiguiente = hacia.gameObject;
        lugar.limites = hacia;
        lugar.fYCam = fYCam;
        lugar.fCamSize = fCamSize;
    }

    // Las filas de cada personaje van seguidas en textostotales; paradas y objetos, de a cinco.
    void Personaje(int i, string nombre, float x, string[] lineas, int[] paradas, params string[] premios)
    {
        // Characters are children of Calle, so they are only reachable in the street.
        var go = Objeto(nombre, Buscar("Calle"), x);
        go.tag = "NPC";
        go.AddComponent<Collider2D>();
        var npc = go.AddComponent<NPC>();
        npc.iIndice = i;
        npc.goDialogo = Objeto("Dialogo" + nombre, go, activo: false);
        gameMaster.NPChats[i] = Objeto("Chat" + nombre, npc.goDialogo).AddComponent<Text>();
        // Lines are stored after the ones already counted: Ana's four take slots 0 to 3, so Beto's
        // start at 4.
        int inicio = gameMaster.limites.Sum();
        gameMaster.limites[i] = lineas.Length;
        for (int n = 0; n < lineas.Length; n++) gameMaster.textostotales[inicio + n] = new Text { text = lineas[n] };
        for (int n = 0; n < paradas.Length; n++)
        {
            // Stops and prizes use slots i*5 to i*5+4, so Beto (i = 1) uses 5 to 9; prizes are
            // created inactive at the root.
            gameMaster.altostotales[i * 5 + n] = paradas[n];
            gameMaster.objetostotales[i * 5 + n] = Objeto(premios[n], activo: false);
        }
    }

    public string Estado()
    {
        var estado = $"t={tiempo:F2}s {escena}: ";
        // In the menu, only the names of the active objects are listed.
        if (player == null) return estado + string.Join(", ", objetos.Where(Activo).Select(o => o.name));
        // Names of objects whose component T passes the filter.
        string Nombres<T>(Func<T, bool> cual) where T : Component =>
            string.Join(",", objetos.Select(o => o.GetComponent<T>()).Where(c => c != null && cual(c)).Select(c => c.gameObject.name));
        var chats = objetos.Select(o => o.GetComponent<Text>()).Where(c => c != null && Activo(c.gameObject)).Select(c => $"{c.gameObject.name}=\"{c.text}\"");
        return estado + $"día {gameMaster.dia} de {gameMaster.mes}, player {player.transform.position}, cámara {camara.transform.position} "
            + $"tamaño {Camera.main.orthographicSize}, alfa {camara.canvasGroup.alpha:F2}, área {Nombres<Limites>(l => l != player.limites && Activo(l.gameObject))}, "
            + $"chats [{string.Join(" ", chats)}], sonidos [{Nombres<AudioSource>(a => a.isPlaying)}], "
            + $"Movimiento {player.animator.GetBool("Movimiento")}, Correr {player.animator.GetBool("Correr")}, flipX {player.sprite.flipX}, "
            + $"objetos [{string.Join(",", gameMaster.objetostotales.Where(o => o != null && o.activeSelf).Select(o => o.name))}]";
    }
}
