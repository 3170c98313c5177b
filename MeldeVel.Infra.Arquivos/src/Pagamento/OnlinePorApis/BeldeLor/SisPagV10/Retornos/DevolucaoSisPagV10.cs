/*
 * Holds one refund entry from a payment query response, with reason code, flag, date and amount
 * all kept as strings.
 */
using Newtonsoft.Json;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos
{
    public class DevolucaoSisPagV10
    {
        public string codigoMotivo { get; set; }

        public string Devolvido { get; set; }

        public string dataDevolucao { get; set; }

        public string valorDevolucao { get; set; }
    }
}
