using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.PixV10.Retornos
{
    /// <summary>
    /// Charge reply: txid, status, the copy-and-paste code and the payments received, whose
    /// valor the reader divides by 100.
    /// </summary>
    public class RetornoSucessoBancoSantanderPixV10
    {
        public string txid { get; set; }
        public int revisao { get; set; }
        public string status { get; set; }
        public string pixCopiaECola { get; set; }
        public List<PixRecebidoBancoSantanderPixV10> pix { get; set; }
    }

    public class PixRecebidoBancoSantanderPixV10
    {
        public string endToEndId { get; set; }
        public string txid { get; set; }
        public string valor { get; set; }
        public DateTime horario { get; set; }
    }
}
