// Stand-in for the kiosk's web server, which cannot be had here. Every route is POST with a JSON
// body that carries api_token (a wrong one gets HTTP 401) and answers the JSON that the kiosk's own
// classes read: getSettings -> SettingsAPI, getEmployees -> Employees, registerAttendance ->
// attendanceResponse, registerFingerprint -> fingerprintResponse. The token, the settings' flags
// and the employees come from data.json beside it; attendance is kept in memory.
// Start: dotnet run --project stubs/ClockServer --urls http://127.0.0.1:5000
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

JsonObject datos = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))).AsObject();
string token = (string)datos["api_token"];
List<JsonObject> empleados = datos["employees"].AsArray().Select(e => e.AsObject()).ToList();
var asistencias = new List<(int Empleado, string Tipo, DateTime Hora, string Comentario, string Ip)>();
var candado = new object();

WebApplication app = WebApplication.Create(args);

// Una ruta: el token primero; la respuesta se arma y se serializa bajo el candado.
void Ruta(string ruta, Func<JsonObject, object> responder)
{
    app.MapPost(ruta, (JsonObject peticion) =>
    {
        if ((string)peticion["api_token"] != token)
        {
            return Results.Unauthorized();
        }
        lock (candado)
        {
            return Results.Content(JsonSerializer.Serialize(responder(peticion)), "application/json");
        }
    });
}

Ruta("/api/getSettings", peticion =>
{
    JsonObject ajustes = datos["settings"].DeepClone().AsObject();
    ajustes["serverTime"] = DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
    ajustes["date"] = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    return new { result = new { settings = new[] { ajustes } }, message = "" };
});

Ruta("/api/getEmployees", peticion => new { result = new { employees = empleados }, message = "" });

Ruta("/api/registerAttendance", peticion =>
{
    string idno = (string)peticion["idno"];
    JsonObject empleado = empleados.FirstOrDefault(e => (string)e["idno"] == idno);
    if (empleado == null)
    {
        return new { error = "No existe un empleado con el ID " + idno };
    }
    DateTime ahora = DateTime.Now;
    asistencias.Add(((int)empleado["id"], (string)peticion["type"], ahora, (string)peticion["clockin_comment"], (string)peticion["ip"]));
    return new
    {
        error = "",
        employeeId = (int)empleado["id"],
        idno,
        firstname = (string)empleado["firstname"],
        lastname = (string)empleado["lastname"],
        type = (string)peticion["type"],
        date = ahora.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
        time = ahora.ToString("hh:mm:ss tt", CultureInfo.InvariantCulture),
        hasFingerprint = !string.IsNullOrEmpty((string)empleado["fingerprint"])
    };
});

// La huella queda en el empleado y p_updated_at avanza, así la próxima sincronización del kiosco
// borra y vuelve a insertar esa fila.
Ruta("/api/registerFingerprint", peticion =>
{
    int id = (int)peticion["employeeId"];
    JsonObject empleado = empleados.FirstOrDefault(e => (int)e["id"] == id);
    if (empleado == null)
    {
        return new { message = "No existe el empleado " + id, error = true };
    }
    empleado["fingerprint"] = (string)peticion["fingerprint"];
    empleado["p_updated_at"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
    return new { message = "Huella registrada", error = false };
});

app.Run();
