/*
 * Fixed strings used with the bank's Pix API: status values read from responses, and key types and
 * account types written into request bodies.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PixV02
{
    /// <summary>
    /// Compared with the uppercased response status; any other value is treated as scheduled.
    /// </summary>
    public class TabelaStatusPagamentoBradescoV2
    {
        public const string Concluido = "CONCLUIDO";

        public const string EmProcessamento = "EM_PROCESSAMENTO";

        public const string Rejeitado = "REJEITADO";
    }

    /// <summary>
    /// Sent as tipoChave; AgenciaConta is used whenever the account has no Pix key.
    /// </summary>
    public class TiposDeChavePix
    {
        /// <summary>Telefone</summary>
        public const string Telefone = "TELEFONE";

        /// <summary>Email</summary>
        public const string Email = "EMAIL";

        /// <summary>CpfCnpj</summary>
        public const string CpfCnpj = "CPFCNPJ";

        /// <summary>Chave Aleatoria</summary>
        public const string ChaveAleatoria = "EVP";

        /// <summary>Por Dados Bancários</summary>
        public const string AgenciaConta = "AGENCIACONTA";
    }

    /// <summary>
    /// Sent as tipoConta for receivers paid by account; unmapped types go as CORRENTE.
    /// </summary>
    public class TiposDeContaPagamentoBradescoV2
    {
        /// <summary>Conta Corrente</summary>
        public const string ContaCorrente = "CORRENTE";

        /// <summary>Conta Pagamento</summary>
        public const string ContaPagamento = "PAGAMENTO";

        /// <summary>Conta Poupança</summary>
        public const string ContaPoupanca = "POUPANCA";
    }
}
