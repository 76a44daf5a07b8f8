using System;

// Una línea por vez, tecleada o canalizada; ver el README.
var juego = new Ejemplo();
Console.WriteLine(juego.Estado());
string linea;
while (!juego.fin && (linea = Console.ReadLine()) != null)
{
    juego.Linea(linea);
    if (!juego.fin) Console.WriteLine(juego.Estado());
}
