/*
 * Maps a row of IV_IB_AssinaturasAprovacaoCobranca through LinqToDB, recording which user signed
 * which DocumentoId and when; Codigo is generated by the database as identity.
 */
using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao
{
    [Table("IV_IB_AssinaturasAprovacaoCobranca")]
    public class AssinaturasAprovacaoCobranca
    {
        [Column]
        [PrimaryKey]
        [Identity]
        public int Codigo { get; set; }

        [Column]
        public string Usuario { get; set; }

        [Column]
        public DateTime DataAssinatura { get; set; }

        [Column]
        public string DocumentoId { get; set; }
    }
}
