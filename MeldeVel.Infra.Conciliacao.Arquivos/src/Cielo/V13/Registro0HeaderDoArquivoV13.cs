using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Cielo.V14;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Cielo.V13
{
    /// <summary>
    /// Registro 0 – Header do Arquivo of the Cielo files of version 013. The header has the fields of
    /// version 014 in the same places (the layout version at offset 70); the type tells the version.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Registro0HeaderDoArquivoV13 : Registro0HeaderDoArquivoV14
    {
    }
}
