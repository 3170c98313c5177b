using System;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.PixV23.Retornos
{
    public class RetornoSucessoBeldeLorPixV23
    {
    }

    /// <summary>
    /// criacao is read as the credit date of a paid charge.
    /// </summary>
    public class CalendarioBeldeLorPixV23
    {
        public DateTime criacao { get; set; }
        public string dataDeVencimento { get; set; }
        public int validadeAposVencimento { get; set; }
    }

    public class ComponentesValor
    {
        public Original original { get; set; }
    }

    /// <summary>
    /// Amount as text.
    /// </summary>
    public class Original
    {
        public string valor { get; set; }
    }
}
