using System;
using KEd3itemBD;

namespace Example
{
    // Does the COM host's part, as a Delphi MIDAS client does: creates KEd3itemBD.KEd3item and calls it.
    // Usage: example HOST PORT USER
    static class Program
    {
        /// <summary>
        /// An object[] is printed one element per line, each under the same name; any other value,
        /// null included, is printed as one line.
        /// </summary>
        static void Print(string name, object value)
        {
            if (value is object[] items)
            {
                foreach (object item in items) Console.WriteLine(name + ": " + item);
            }
            else
            {
                Console.WriteLine(name + ": " + value);
            }
        }

        static void Main(string[] args)
        {
            KEd3item kactus = new KEd3item();
            kactus.Set_Appserver(args[0], args[1]);
            Print("ProgramLogin", kactus.ProgramLogin(new object[] { args[2] }, out object user, out string error));
            Print("ProgramLogin data", user);

            object owner = null;
            Print("AS_ApplyUpdates", kactus.AS_ApplyUpdates("empleados", new object[] { "1001", "Ana Rojas" }, 0, out _, ref owner));
            object parameters = DBNull.Value;
            Print("AS_GetRecords", kactus.AS_GetRecords("empleados", -1, out _, 0, null, ref parameters, ref owner));

            Print("BuscarFechaServidor", kactus.BuscarFechaServidor());
            Print("EjecutarSQL", kactus.EjecutarSQL(new object[] { "SELECT COUNT(*) FROM empleados" }, out object data, out error));
            Print("EjecutarSQL data", data);
            kactus.Dispose();
        }
    }
}
