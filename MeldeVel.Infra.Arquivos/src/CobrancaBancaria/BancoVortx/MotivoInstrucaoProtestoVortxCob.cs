namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx
{
    /// <summary>
    /// Codes the bank returns for a protest instruction: "A" means accepted, "D" means returned.
    /// </summary>
    public class MotivoInstrucaoProtestoVortxCob
    {
        /// <summary>
        /// Instrução de protesto aceita pelo Banco.
        /// </summary>
        public const string Aceito = "A";
        /// <summary>
        /// Instrução de protesto não aceita pelo Banco, motivo de ocorrência Devolução.
        /// </summary>
        public const string Devolvido = "D";
    }
}
