// Plays the desktop client's part: mono Example.exe host port user
using System;
using KGnNivelBD;

class Program
{
    static void Main(string[] args)
    {
        // The same KGnNivel object is used through both its interfaces, so calls through
        // Midas.IAppServer rely on the Set_Appserver and ProgramLogin done through IKGnNivel.
        KGnNivel nivel = new KGnNivel();
        IKGnNivel client = nivel;
        Midas.IAppServer appServer = nivel;

        client.Set_Appserver(args[0], args[1]);
        object dataOut;
        string error;
        // ProgramLogin must come before every other call because the server refuses calls from a
        // session that has not logged in; dataOut comes back as an object array.
        Console.WriteLine("ProgramLogin: " + client.ProgramLogin(new object[] { args[2] }, out dataOut, out error) + " " + error + " " + string.Join(", ", (object[])dataOut));

        Console.WriteLine("BuscarFechaServidor: " + client.BuscarFechaServidor());
        Console.WriteLine("Generic: " + client.Generic(new object[] { args[2], "Generic" }, out dataOut) + " " + string.Join(", ", (object[])dataOut));

        int errorCount, recsOut;
        object ownerData = "", param = DBNull.Value;
        // Updates are applied first so that AS_GetRecords for the same provider has bytes to
        // return and AS_GetProviderNames lists Usuarios.
        appServer.AS_ApplyUpdates("Usuarios", new byte[] { 1, 2, 3 }, 0, out errorCount, ref ownerData);
        byte[] records = (byte[])appServer.AS_GetRecords("Usuarios", -1, out recsOut, 0, "", ref param, ref ownerData);
        Console.WriteLine("AS_GetRecords: " + recsOut + " " + BitConverter.ToString(records));
        Console.WriteLine("AS_GetProviderNames: " + appServer.AS_GetProviderNames());

        nivel.Dispose();
    }
}
