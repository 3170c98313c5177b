/*
 * Holds the debit account from a SisPag V10 payload: branch, account number, company name and
 * CNPJ, all kept as strings.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoItau.SisPagV10.Retornos
{
    public class ContaDebitoSisPagItauV10
    {
        public string numero_agencia_debito { get; set; }
        public string numero_conta_debito { get; set; }
        public string nome_empresa_debito { get; set; }
        public string cnpj_debito { get; set; }
    }
}
