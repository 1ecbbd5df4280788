/*
 * Drives the bridge against a server whose host and port come from the command line. Each member
 * is called once, and every result is printed. Login with the user and password arguments has to
 * succeed first; a result of 1 prints the error and stops. After that the calls run in order
 * against a table the program creates itself.
 */
using System;
using LegacyAppServerBridge;

namespace Example
{
    /// <summary>
    /// Does the COM client's part: arguments host, port, user, password.
    /// </summary>
    static class Program
    {
        static void Print(string name, object value)
        {
            // Only object arrays are expanded, so {"Ana", "Luis"} prints as "name: {Ana, Luis}"; a
            // null value is not an array and prints as "name: ".
            object[] array = value as object[];
            Console.WriteLine(name + ": " + (array == null ? value : "{" + string.Join(", ", array) + "}"));
        }

        static void Main(string[] args)
        {
            AppServerComBridge server = new AppServerComBridge();
            // The address must be set before any other call; BridgeTests expects a COMException
            // otherwise.
            server.Set_Appserver(args[0], args[1]);
            // owner starts as null and is passed by ref to every AS_* call.
            object data, owner = null;
            string error;
            int result = server.ProgramLogin(new object[] { args[2], args[3] }, out data, out error);
            Print("ProgramLogin", result);
            Print("ProgramLogin datos", data);
            if (result == 1)
            {
                Console.WriteLine(error);
                return;
            }

            server.AsignaEmpresa(new object[] { "01" });
            Print("AsignaEmpresa", "ok");
            Print("EjecutarSQL", server.EjecutarSQL(new object[] { "CREATE TABLE empleados (codigo, nombre)" }, out data, out error));
            // Values after the SQL text bind to its ? marks in order, which inserts two rows here.
            Print("EjecutarSQL", server.EjecutarSQL(new object[] { "INSERT INTO empleados VALUES (?, ?), (?, ?)", "1", "Ana", "2", "Luis" }, out data, out error));
            int count;
            // A delta is rows split by newlines and values split by tabs, so "3\tMarta" is one
            // row; count receives the number of rows that failed.
            Print("AS_ApplyUpdates", server.AS_ApplyUpdates("empleados", "3\tMarta", 0, out count, ref owner));
            Print("AS_ApplyUpdates errores", count);
            object param = "1";
            Print("AS_GetRecords", server.AS_GetRecords("empleados", -1, out count, 0, "SELECT * FROM empleados WHERE codigo > ?", ref param, ref owner));
            Print("AS_GetRecords filas", count);
            Print("AS_GetProviderNames", server.AS_GetProviderNames());
            Print("AS_GetParams", server.AS_GetParams("empleados", ref owner));
            Print("AS_RowRequest", server.AS_RowRequest("empleados", "2\tLuis", 0, ref owner));
            Print("AS_DataRequest", server.AS_DataRequest("empleados", DBNull.Value));
            param = "Ana Maria";
            // After the call, param holds the number of rows changed rather than the bound value,
            // so the print shows a count.
            server.AS_Execute("empleados", "UPDATE empleados SET nombre = ? WHERE codigo = '1'", ref param, ref owner);
            Print("AS_Execute", param);
            Print("Generic", server.Generic(new object[] { "proceso" }, out data));
            Print("Generic datos", data);
            Print("BuscarFechaServidor", server.BuscarFechaServidor());
            server.BuscarPathProgramaArreglo(new object[] { "nomina", "personal" }, "", "", args[2], out data);
            Print("BuscarPathProgramaArreglo", data);
            Print("GenerarRMT", server.GenerarRMT(new object[] { "RMT", 2026, 12 }));
            server.ActualizarSalidas("nomina");
            Print("ActualizarSalidas", "ok");
            // After Dispose, further calls throw COMException, as ServerCallTests expects.
            server.Dispose();
        }
    }
}
