/*
 * Drives the game through Ejemplo.Linea just as typed lines would, then checks positions, active
 * objects, sounds, fade alpha and GameMaster arrays. Most tests start from Pueblo(), which reaches
 * the town with the player at (-3, -1). Expected values are worked out from speed times frame
 * count at 0.02 s per frame. Salida captures what a line prints by redirecting Console.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Input, Time, Camera.main y los avisos son estáticos: las pruebas van de a una.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JuegoTests
{
    /// <summary>
    /// The click runs one frame, and the 500 frames after it pass the ten seconds after which the
    /// menu loads the town.
    /// </summary>
    static Ejemplo Pueblo()
    {
        var juego = new Ejemplo();
        juego.Linea("clic Menu cargarEscena");
        juego.Linea("500");
        return juego;
    }

    static string Salida(Ejemplo juego, string linea)
    {
        var salida = new StringWriter();
        Console.SetOut(salida);
        juego.Linea(linea);
        return salida.ToString();
    }

    /// <summary>
    /// Checks only the object's own flag, not its parents.
    /// </summary>
    static bool Activo(Ejemplo juego, string nombre) => juego.Buscar(nombre).activeSelf;

    static bool Suena(Ejemplo juego, string nombre) => juego.Buscar(nombre).GetComponent<AudioSource>().isPlaying;

    [Fact]
    public void ElMenuCargaElPuebloALosDiezSegundos()
    {
        var juego = new Ejemplo();
        juego.Linea("clic Menu cargarEscena");
        Assert.False(Activo(juego, "Principal"));
        Assert.True(Activo(juego, "Cargando"));
        // The click took one frame, so after 496 frames (9.92 s) the menu is still shown; five
        // more frames pass ten seconds.
        juego.Linea("495");
        Assert.Equal("Menu", juego.escena);
        juego.Linea("5");
        Assert.Equal(Ejemplo.Pueblo, juego.escena);
    }

    [Fact]
    public void SalirTerminaElPrograma()
    {
        var juego = new Ejemplo();
        juego.Linea("clic Menu salir");
        Assert.True(juego.fin);
    }

    [Fact]
    public void ElPlayerCaminaYCorre()
    {
        var juego = Pueblo();
        var player = juego.player;
        juego.Linea("derecha arriba 10");
        // Ten walking frames move x from -3 to -2 (0.1 per frame) and y by 0.4.
        Assert.Equal(-2, player.transform.position.x, 3);
        Assert.Equal(-0.6f, player.transform.position.y, 3);
        Assert.True(player.animator.GetBool("Movimiento"));
        Assert.False(player.sprite.flipX);
        Assert.True(Suena(juego, "caminado"));
        juego.Linea("izquierda shift 10");
        // Running left covers 1.8 in 10 frames, 0.18 per frame against 0.1 when walking.
        Assert.Equal(-3.8f, player.transform.position.x, 3);
        Assert.True(player.animator.GetBool("Correr"));
        Assert.True(player.sprite.flipX);
        juego.Linea("");
        Assert.False(player.animator.GetBool("Movimiento"));
        Assert.False(Suena(juego, "caminado"));
    }

    [Fact]
    public void LaCamaraSigueAlPlayerSuavemente()
    {
        var juego = Pueblo();
        juego.Linea("derecha 50");
        // Fifty frames put the player at x 2 while the camera lags behind; 100 more frames let it
        // catch up.
        Assert.InRange(juego.camara.transform.position.x, 0, 1.9f);
        juego.Linea("100");
        Assert.Equal(2, juego.camara.transform.position.x, 2);
    }

    [Fact]
    public void PlayerYCamaraQuedanEnSusLimites()
    {
        var juego = Pueblo();
        juego.Linea("izquierda arriba 100");
        // The player stops at Calle's left and top bounds (-6, 0), and the camera stops at its own
        // left limit of -2.
        Assert.Equal(-6, juego.player.transform.position.x);
        Assert.Equal(0, juego.player.transform.position.y);
        Assert.Equal(-2, juego.camara.transform.position.x, 2);
        juego.Linea("derecha abajo shift 200");
        Assert.Equal(12, juego.player.transform.position.x);
        Assert.Equal(-2, juego.player.transform.position.y);
        Assert.Equal(8, juego.camara.transform.position.x, 2);
    }

    [Fact]
    public void LaPuertaLlevaAlInteriorConFundidoYDeVuelta()
    {
        var juego = Pueblo();
        // Thirty frames bring the player from -3 to 0, on the door; Ana at 1.5 is out of range.
        juego.Linea("derecha 30");
        juego.Linea("espacio");
        Assert.True(Suena(juego, "apertura"));
        juego.Linea("derecha 24");
        // The space frame plus 24 frames make 25 steps of 0.04, so alpha reaches 1, and holding
        // right does not move the player meanwhile.
        Assert.Equal(1, juego.camara.canvasGroup.alpha);
        Assert.Equal(0, juego.player.transform.position.x, 2);
        // One more frame swaps the areas and applies the door's size and the Interior bounds.
        juego.Linea("");
        Assert.True(Activo(juego, "Interior"));
        Assert.False(Activo(juego, "Calle"));
        Assert.Equal(3, Camera.main.orthographicSize);
        Assert.Equal(3, juego.player.limites.fLimDer);
        juego.Linea("100");
        Assert.Equal(3, juego.camara.transform.position.y, 2);
        Assert.Equal(0, juego.camara.canvasGroup.alpha);
        // Space at the interior door, which also sits at x 0, leads back to the street.
        juego.Linea("espacio");
        juego.Linea("60");
        Assert.True(Activo(juego, "Calle"));
        Assert.Equal(5, Camera.main.orthographicSize);
    }

    [Fact]
    public void EspacioConLaPantallaSinAclararNoHaceNada()
    {
        var juego = Pueblo();
        juego.Linea("derecha 30");
        juego.Linea("espacio");
        // Thirty frames into the transition, the interior is already active and the screen is
        // still clearing.
        juego.Linea("30");
        Assert.True(Activo(juego, "Interior"));
        Assert.InRange(juego.camara.canvasGroup.alpha, 0.01f, 0.99f);
        // Space before the screen is clear leaves the player inside, and the fade finishes back at
        // 0.
        juego.Linea("espacio");
        juego.Linea("60");
        Assert.True(Activo(juego, "Interior"));
        Assert.Equal(0, juego.camara.canvasGroup.alpha);
    }

    [Fact]
    public void LaCharlaAlternaLineasYDesbloqueaObjetos()
    {
        var juego = Pueblo();
        // Forty-five frames reach x 1.5, on Ana, while the door at 0 is 1.5 away and out of range.
        juego.Linea("derecha 45");
        juego.Linea("espacio");
        Assert.True(Activo(juego, "DialogoAna"));
        Assert.True(Activo(juego, "DialogoPlayer"));
        Assert.Equal("Hola, forastero.", juego.gameMaster.NPChats[0].text);
        juego.Linea("espacio");
        Assert.Equal("Hola, Ana.", juego.gameMaster.Pchat.text);
        // Holding right while talking leaves the player in place.
        juego.Linea("derecha 5");
        Assert.Equal(1.5f, juego.player.transform.position.x, 3);
        // Ana's first stop is 2, so the third press ends the exchange and reveals her first prize;
        // Beto's counter and prize stay untouched.
        juego.Linea("espacio");
        Assert.Equal("", juego.gameMaster.NPChats[0].text);
        Assert.Equal("", juego.gameMaster.Pchat.text);
        Assert.True(Activo(juego, "Llave"));
        Assert.False(Activo(juego, "DialogoAna"));
        Assert.False(Activo(juego, "DialogoPlayer"));
        Assert.Equal(0, juego.gameMaster.contadores[1]);
        Assert.False(Activo(juego, "Carta"));
        // The next talk resumes at Ana's third line.
        juego.Linea("espacio");
        Assert.Equal("Toma esta llave.", juego.gameMaster.NPChats[0].text);
        juego.Linea("espacio");
        juego.Linea("espacio");
        Assert.True(Activo(juego, "Mapa"));
        // Another 45 frames reach Beto at x 6.
        juego.Linea("derecha 45");
        juego.Linea("espacio");
        Assert.Equal("¿Buscas trabajo?", juego.gameMaster.NPChats[1].text);
        Assert.Equal(new[] { 4, 1 }, juego.gameMaster.contadores[..2]);
        for (int n = 0; n < 7; n++) juego.Linea("espacio");
        Assert.True(Activo(juego, "Caña"));
        juego.Linea("espacio");
        Assert.False(Activo(juego, "DialogoBeto"));
    }

    [Fact]
    public void EspacioEligeLaPuertaAntesQueAlPersonajeYSinNadaCercaNoHaceNada()
    {
        var juego = Pueblo();
        // At x -3 nothing is within 1 unit, so space changes nothing.
        juego.Linea("espacio");
        Assert.Equal(0, juego.camara.canvasGroup.alpha);
        Assert.False(Suena(juego, "hablar") || Suena(juego, "apertura"));
        // At x 0.8 both the door and Ana are in range, and space starts the fade rather than the
        // dialog.
        juego.Linea("derecha 38");
        juego.Linea("espacio");
        Assert.True(juego.camara.canvasGroup.alpha > 0);
        Assert.False(Activo(juego, "DialogoAna"));
    }

    [Fact]
    public void SalirDeUnTriggerOlvidaAmbos()
    {
        var juego = Pueblo();
        juego.Linea("derecha 38");
        Assert.NotNull(juego.player.goNPC);
        while (juego.player.goEdificio != null) juego.Linea("derecha");
        Assert.Null(juego.player.goNPC);
        Assert.InRange(juego.player.transform.position.x, 1, 2.5f);
    }

    [Fact]
    public void ElDiaPasaCadaNocheYTrasElTreintaLlegaAgosto()
    {
        var juego = Pueblo();
        // Days advance about every five seconds here: 4.9 s keeps day 29 and 0.2 s more reaches
        // 30. After day 30 the month becomes Agosto.
        juego.Linea("245");
        Assert.Equal(29, juego.gameMaster.dia);
        juego.Linea("10");
        Assert.Equal(30, juego.gameMaster.dia);
        juego.Linea("250");
        Assert.Equal(1, juego.gameMaster.dia);
        Assert.Equal("Agosto", juego.gameMaster.mes);
    }

    [Fact]
    public void EntrarLugarRecargaElPuebloOSoloMuestraElError()
    {
        var juego = Pueblo();
        // Ten frames move the player to -2; a failed load keeps it there, while reloading Pueblo
        // rebuilds the town with the player back at -3.
        juego.Linea("derecha 10");
        Assert.Contains("Scene 'Nada' couldn't be loaded", Salida(juego, "clic GameMaster entrarLugar Nada"));
        Assert.Equal(-2, juego.player.transform.position.x, 3);
        juego.Linea("clic GameMaster entrarLugar Pueblo");
        Assert.Equal(-3, juego.player.transform.position.x);
    }

    [Fact]
    public void OcultarCuadroEscondeElDialogoDelPersonaje()
    {
        var juego = Pueblo();
        juego.Linea("derecha 45");
        juego.Linea("espacio");
        juego.Linea("clic Ana ocultarCuadro");
        Assert.False(Activo(juego, "DialogoAna"));
    }

    [Fact]
    public void LosGizmosDibujanLosLimitesMarcados()
    {
        // Interior is inactive and gets no OnDrawGizmos, so the four lines are Calle's rectangle,
        // the first being its top edge at y 0.
        var lineas = Salida(Pueblo(), "gizmos").Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(4, lineas.Length);
        Assert.All(lineas, l => Assert.StartsWith(Color.red.ToString(), l));
        Assert.EndsWith("(-6.00, 0.00, 0.00) -> (12.00, 0.00, 0.00)", lineas[0]);
    }
}
