/*
 * One bank account the statement API queries, tied to a branch's CPF or CNPJ.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis
{
    public class ContasApi
    {
        public string Agencia { get; set; }

        public string Conta { get; set; }

        public string CpfCnpjDaFilial { get; set; }
    }
}
