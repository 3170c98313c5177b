namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    /// <summary>
    /// One error the bureau reported for a returned title, with the title status it leads to.
    /// </summary>
    public class OcorrenciaErroAdminCredito
    {
        public string Codigo { get; set; }
        public string Descricao { get; set; }

        /// <summary>
        /// An EnumAdminCreditoStatus value.
        /// </summary>
        public int StatusTitulo { get; set; }
    }
}
