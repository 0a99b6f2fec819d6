/// <summary>
/// Plain holder for current weather: temperature in Celsius and Fahrenheit, wind, humidity and a
/// weather code, each stored as a string behind a pass-through property, with no validation and no
/// conversion between the two scales.
/// </summary>
public class InfoClima
{
    private string gradosCentigrados;
    private string gradosFahrenheit;
    private string viento;
    private string humedad;
    private string codigoClima;

    public string GradosCentigrados
    {
        get { return this.gradosCentigrados; }
        set { this.gradosCentigrados = value; }
    }

    public string GradosFahrenheit
    {
        get { return this.gradosFahrenheit; }
        set { this.gradosFahrenheit = value; }
    }

    public string Viento
    {
        get { return this.viento; }
        set { this.viento = value; }
    }

    public string Humedad
    {
        get { return this.humedad; }
        set { this.humedad = value; }
    }

    public string CodigoClima
    {
        get { return this.codigoClima; }
        set { this.codigoClima = value; }
    }
}
