using LicenseControlLib.Exceptions;

namespace LicenseControlLib
{
    /// <summary>
    /// The licence service of the add-on and the service, one per process.
    /// </summary>
    public class LicenseService : LicenseServiceBase
    {
        private static LicenseService instance;

        private LicenseService()
        {
        }

        /// <summary>
        /// A disposed instance is replaced, as in LicenseServiceWeb.
        /// </summary>
        public static LicenseService Instance
        {
            get
            {
                if (instance == null || instance.IsDisposed)
                {
                    instance = new LicenseService();
                }

                return instance;
            }
        }

        /// <summary>
        /// The identifiers that the caller did not give come from the SLD, whose link is read from
        /// the database when the caller gives none.
        /// </summary>
        protected override void DefinirDadosDoAmbienteDoSAP(DadosDoAmbiente dadosDoAmbiente)
        {
            if (dadosDoAmbiente.IdentificadoresDoSAPForamInformados())
                return;

            if (string.IsNullOrWhiteSpace(dadosDoAmbiente.SLDLink))
                dadosDoAmbiente.SLDLink = ObterSLDLinkPeloBanco(ConnectionString);

            if (string.IsNullOrWhiteSpace(dadosDoAmbiente.SLDLink)) throw new ErroSLDServerNaoEncontradoException();

            PreencherIdentificadoresDoSAPSeVazios(dadosDoAmbiente);
        }
    }
}
