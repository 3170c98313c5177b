namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV20.Retornos
{
    /// <summary>
    /// Reply of a write-off (date and time of the write-off) or of a change (date and time of
    /// the update).
    /// </summary>
    public class RetornoSucessoBaixaAlteracaoBeldeLorApiV20
    {
        public string numeroContratoCobranca { get; set; }
        public string dataBaixa { get; set; }
        public string horarioBaixa { get; set; }
        public string dataAtualizacao { get; set; }
        public string horaAtualizacao { get; set; }
    }
}
