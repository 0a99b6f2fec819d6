/*
 * Holds the weather readings as plain strings. InfoClima carries one set of current values and
 * InfoClimaSiguiente carries one forecast day. Each field is mirrored by a property that reads and
 * writes it with no checks or conversion. The page fills both from the parsed XML reply and later
 * turns them into display text, so whatever string arrives, including an empty one, is kept as is.
 */
using System;

namespace Clima_WP7
{
    /// <summary>
    /// Current conditions; the fields are public too, so writing a field or its property changes
    /// the same value.
    /// </summary>
    public class InfoClima
    {
         //Declaramos las variables a usar
        public String gradosCentigrados;
        public String gradosFarenheit;
        public String viento;
        public String humedad;
        public String codigoClima;

        public String GradosCentigrados
        {
            get { return gradosCentigrados; }
            set { gradosCentigrados = value; }
        }

        public String GradosFahrenheit
        {
            get { return gradosFarenheit; }
            set { gradosFarenheit = value; }
        }

        public String Viento
        {
            get { return viento; }
            set { viento = value; }
        }

        public String Humedad
        {
            get { return humedad; }
            set { humedad = value; }
        }

        public String CodigoClima
        {
            get { return codigoClima; }
            set { codigoClima = value; }
        }
    }

    /// <summary>
    /// One forecast day; Fecha is compared as text against a yyyy-MM-dd date to decide which screen
    /// slot gets the day.
    /// </summary>
    public class InfoClimaSiguiente
    {
        public String fecha;
        public String tempMaxCentigrados;
        public String tempMinCentigrados;
        public String tempMaxFarenheit;
        public String tempMinFarenheit;
        public String precipitacion;
        public String viento;
        public String codigo;

        public String Fecha
        {
            get { return fecha; }
            set { fecha = value; }
        }

        public String TempMaxCentigrados
        {
            get { return tempMaxCentigrados; }
            set { tempMaxCentigrados = value; }
        }

        public String TempMinCentigrados
        {
            get { return tempMinCentigrados; }
            set { tempMinCentigrados = value; }
        }

        public String TempMaxFarenheit
        {
            get { return tempMaxFarenheit; }
            set { tempMaxFarenheit = value; }
        }

        public String TempMinFarenheit
        {
            get { return tempMinFarenheit; }
            set { tempMinFarenheit = value; }
        }

        public String Precipitacion
        {
            get { return precipitacion; }
            set { precipitacion = value; }
        }

        public String Viento
        {
            get { return viento; }
            set { viento = value; }
        }

        public String Codigo
        {
            get { return codigo; }
            set { codigo = value; }
        }
    }
}
