using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    /// <summary>
    /// Where a bank return file stands; 0 to 3 are the rows of the return status table. The
    /// callers name one state in several ways, so the synonyms share its value; a filter with
    /// NaoVerificado (Todos) asks for every status.
    /// </summary>
    public enum RetornoCobrancaStatusEnum
    {
        [Description("Não Informado")]
        NaoVerificado = 0,
        Todos = NaoVerificado,

        [Description("Em Aberto")]
        EmAberto = 1,
        Aberto = EmAberto,
        Open = EmAberto,
        CarregarNaExecucao = EmAberto,

        [Description("Validado")]
        Validado = 2,
        Validated = Validado,

        [Description("Processado")]
        Processado = 3,
        Processed = Processado,

        [Description("Em Processamento")]
        EmProcessamento = 4,
        Processando = EmProcessamento,

        [Description("Processado com Ocorrência")]
        ProcessadoComOcorrencia = 5,
    }
}
