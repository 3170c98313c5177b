using FileHelpers;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.BancoAsa.Cnab240.Registros;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Bradesco.Cnab240.Registros
{
    /// <summary>
    /// Registro do extrato CNAB 240 do Bradesco: segue o extrato padrão posição a posição, então o registro
    /// tem os campos de ExtratoCnab240BancoAsaHeaderLote.
    /// </summary>
    [FixedLengthRecord]
    public class ExtratoCnab240BradescoHeaderLote : ExtratoCnab240BancoAsaHeaderLote
    {
    }
}
