/// <summary>
/// Plain holder for one forecast day: date, weather code, maximum and minimum temperatures in
/// Celsius and Fahrenheit, precipitation and wind, all stored as strings behind pass-through
/// properties with no validation. Property names differ from their fields in places: Codigo backs
/// codigoClima, Precipitacion backs pluvio, and the Fahrenheit pair is exposed as TempMaxFarenheit
/// and TempMinFarenheit, so code that sets or reads them by name must use the property names.
/// </summary>
public class InfoClimaSiguiente
{
    private string fecha;
    private string codigoClima;
    private string maxGradosCentigrados;
    private string minGradosCentigrados;
    private string maxGradosFahrenheit;
    private string minGradosFahrenheit;
    private string pluvio;
    private string viento;

    public string Fecha
    {
        get { return this.fecha; }
        set { this.fecha = value; }
    }

    public string Codigo
    {
        get { return this.codigoClima; }
        set { this.codigoClima = value; }
    }

    public string TempMaxCentigrados
    {
        get { return this.maxGradosCentigrados; }
        set { this.maxGradosCentigrados = value; }
    }

    public string TempMinCentigrados
    {
        get { return this.minGradosCentigrados; }
        set { this.minGradosCentigrados = value; }
    }

    public string TempMaxFarenheit
    {
        get { return this.maxGradosFahrenheit; }
        set { this.maxGradosFahrenheit = value; }
    }

    public string TempMinFarenheit
    {
        get { return this.minGradosFahrenheit; }
        set { this.minGradosFahrenheit = value; }
    }

    public string Precipitacion
    {
        get { return this.pluvio; }
        set { this.pluvio = value; }
    }

    public string Viento
    {
        get { return this.viento; }
        set { this.viento = value; }
    }
}
