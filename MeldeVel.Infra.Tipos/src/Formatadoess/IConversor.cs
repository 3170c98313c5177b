namespace MeldeVel.Infra.Tipos.Formatadoess
{
    using System;

    /// <summary>
    /// Turns the text of the acquirers' and banks' answers into dates and objects.
    /// </summary>
    public interface IConversor
    {
        DateTime ConverteParaDateTime(string data, bool semSeparadores);

        T ConverteXmlParaObjeto<T>(string xml);
    }
}
