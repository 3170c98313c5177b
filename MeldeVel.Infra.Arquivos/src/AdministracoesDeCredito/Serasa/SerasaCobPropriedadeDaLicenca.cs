namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa
{
    /// <summary>
    /// Agreement labels of the Serasa file layouts (bureau code "90001"). The first extra field is
    /// the contact's telephone extension that the PEFIN header carries.
    /// </summary>
    public class SerasaCobPropriedadeDaLicenca : IPropriedadeAdminCredito
    {
        public string BancoCodigo => "90001";
        public string BancoNumero => "90001";
        public string ConvenioLabel => "Código do Convênio";
        public string ConvenioMascara => "";
        public bool TemOutrasInformacoes => true;
        public string OutrasInformacao1Label => "Ramal do Telefone";
        public string OutrasInformacao1Mascara => "";
        public string OutrasInformacao2Label => "";
        public string OutrasInformacao2Mascara => "";
        public string OutrasInformacao3Label => "";
        public string OutrasInformacao3Mascara => "";
    }
}
