using MeldeVel.Infra.Arquivos.Pagamento.DDAs.CNAB240.Registros;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.BancoUnicred.Registros
{
    // The Unicred file carries the optional Y records 51, 52 and 53 on the standard DDA
    // segment Y; the reader keeps them apart by type but reads none of their content. Each is its
    // own class because the FileHelpers engine takes a record type only once.

    /// <summary>
    /// Segmento Y, registro opcional 51, do retorno de DDA da Unicred.
    /// </summary>
    public class DdaUnicredDetalheLoteSegmentoY51 : DdaDetalheLoteSegmentoY
    {
    }

    /// <summary>
    /// Segmento Y, registro opcional 52, do retorno de DDA da Unicred.
    /// </summary>
    public class DdaUnicredDetalheLoteSegmentoY52 : DdaDetalheLoteSegmentoY
    {
    }

    /// <summary>
    /// Segmento Y, registro opcional 53, do retorno de DDA da Unicred.
    /// </summary>
    public class DdaUnicredDetalheLoteSegmentoY53 : DdaDetalheLoteSegmentoY
    {
    }
}
