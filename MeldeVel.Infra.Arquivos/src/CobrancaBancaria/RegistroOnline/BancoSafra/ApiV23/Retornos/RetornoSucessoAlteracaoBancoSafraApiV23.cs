namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV23.Retornos
{
    /// <summary>
    /// Reply accepting an instruction: the date and time at which the bank applied it.
    /// </summary>
    public class RetornoSucessoAlteracaoBancoSafraApiV23
    {
        public DadosAlteracaoBancoSafraApiV23 data { get; set; }
    }

    public class DadosAlteracaoBancoSafraApiV23
    {
        public DadosInstrucaoBancoSafraApiV23 dadosInstrucao { get; set; }
    }

    public class DadosInstrucaoBancoSafraApiV23
    {
        public string dataAlt { get; set; }
        public string horarioAlt { get; set; }
    }
}
