using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros
{
    /// <summary>
    /// Registro do CNAB 240 de pagamentos do Banco ABC (246), que segue o padrão FEBRABAN posição a posição:
    /// os campos de Febraban240HeaderArquivo.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAbcPag240HeaderArquivoPix : Febraban240HeaderArquivo
    {
    }
}
