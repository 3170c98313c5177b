namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.SoftwareExpress
{
    /// <summary>
    /// Layout codes of the Software Express statements, written like the 1.6b codes ("VC1.6b").
    /// </summary>
    public static class TipoOpcaoExtratoSoftwareExpress
    {
        public const string ExtratoEletronicoSoftwareExpress43SiTef = "ST4.3";
        public const string ExtratoEletronicoSoftwareExpress16BGoldCard = "GC1.6b";
        public const string ExtratoEletronicoSoftwareExpress18AFitCard = "FC1.8a";
    }
}
