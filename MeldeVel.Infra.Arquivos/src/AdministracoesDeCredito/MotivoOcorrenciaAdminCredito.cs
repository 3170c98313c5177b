namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    /// <summary>
    /// Reason the bureau gave for an occurrence of a returned title, with the title status it
    /// leads to.
    /// </summary>
    public class MotivoOcorrenciaAdminCredito
    {
        public string Codigo { get; set; }
        public string Descricao { get; set; }

        /// <summary>
        /// An EnumAdminCreditoStatus value.
        /// </summary>
        public int StatusTitulo { get; set; }
    }
}
