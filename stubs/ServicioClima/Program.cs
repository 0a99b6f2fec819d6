// Stand-in of the weather feed (free.worldweatheronline.com/feed/weather.ashx): not the provider's
// code, written from what MainPage reads. It answers on 127.0.0.1:8089 from the readings of
// ciudades.xml beside it, or of the file given as the first argument; the app reaches it unchanged
// through an HTTP proxy setting. The key is not checked.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

XElement ciudades = XElement.Load(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "ciudades.xml"));
WebApplication servidor = WebApplication.Create();
servidor.Urls.Add("http://127.0.0.1:8089");

servidor.MapGet("/feed/weather.ashx", (HttpRequest peticion) =>
{
    string q = peticion.Query["q"];
    XElement ciudad = ciudades.Elements("ciudad").FirstOrDefault(c => string.Equals((string)c.Attribute("nombre"), q, StringComparison.OrdinalIgnoreCase));
    if (string.IsNullOrEmpty(q) || ciudad == null)
        return Results.Content(new XElement("data", new XElement("error", new XElement("msg", "No hay lecturas para la ciudad: " + q))).ToString(), "text/xml");

    int dias = int.TryParse(peticion.Query["num_of_days"], out int n) ? n : 1;
    List<XElement> lecturas = ciudad.Elements("dia").ToList();
    var data = new XElement("data", new XElement("current_condition", Lecturas(ciudad.Element("actual"))));
    for (int i = 0; i < dias; i++)
        data.Add(new XElement("weather", new XElement("date", DateTime.Today.AddDays(i).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)), Lecturas(lecturas[i % lecturas.Count])));
    return Results.Content(data.ToString(), "text/xml");
});

servidor.Run();

// Each reading as the feed's element; a °C reading (temp_C, tempMaxC, tempMinC) brings its °F twin.
static IEnumerable<XElement> Lecturas(XElement lectura)
{
    foreach (XAttribute atributo in lectura.Attributes())
    {
        string nombre = atributo.Name.LocalName;
        yield return new XElement(nombre, atributo.Value);
        if (nombre.EndsWith("C"))
            yield return new XElement(nombre.TrimEnd('C') + "F", atributo.Value == "" ? "" : Math.Round(double.Parse(atributo.Value, CultureInfo.InvariantCulture) * 9 / 5 + 32).ToString(CultureInfo.InvariantCulture));
    }
}
