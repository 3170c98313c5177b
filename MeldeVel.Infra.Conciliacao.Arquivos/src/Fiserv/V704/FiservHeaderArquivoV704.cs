using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V704
{
    /// <summary>
    /// Header line ("000,...") of the Fiserv 7.0.4 comma-separated files, in the order of the
    /// 7.6.0 file header: record type, processing date (yyyyMMddHHmmss), acquirer name and file type
    /// ("Movimento de Vendas" or "Movimento Financeiro"); any further values are kept as read.
    /// </summary>
    [DelimitedRecord(",")]
    public class FiservHeaderArquivoV704
    {
        public string TipoDeRegistro;

        public string DataProcessamento;

        public string NomeDaAdquirente;

        [FieldTrim(TrimMode.Both)]
        public string TipoArquivo;

        [FieldOptional]
        public string[] DemaisCampos;
    }
}
