/*
 * Holds one status history entry of a SisPag V10 payment: the status, the date as text and the
 * operator's name, code and CPF.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoItau.SisPagV10.Retornos
{
    public class HistoricoPagamentoSisPagItauV10
    {
        public string status { get; set; }
        public string data { get; set; }
        public string nome_operador { get; set; }
        public string cod_operador { get; set; }
        public string cpf_operador { get; set; }
    }
}
