/*
 * Maps rows of the OUPT table to nodes of a permission tree, where PaiId, Nivel and Ordem place a
 * node and RamosFilhos holds children attached in memory only.
 */
using System.Collections.Generic;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AutorizacoesDeUsuario
{
    [Table("OUPT")]
    public class ArvoreAutorizacaoDeUsuario
    {
        private const string Sim = "Y";
        private const string Nao = "N";

        /// <summary>
        /// New nodes start with the FullNone option and an empty child list, so callers can append
        /// children without a null check.
        /// </summary>
        public ArvoreAutorizacaoDeUsuario()
        {
            OpcaoEnum = TipoDeOpcaoEnum.FullNone;
            RamosFilhos = new List<ArvoreAutorizacaoDeUsuario>();
        }

        [Column("AbsId", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column("Name")]
        public string Nome { get; set; }

        [Column("Options")]
        public int Opcao { get; set; }

        [NotColumn]
        public TipoDeOpcaoEnum OpcaoEnum
        {
            // Opcao holds the raw integer column, and this property only casts it to and from the
            // enum.
            get { return (TipoDeOpcaoEnum) Opcao; }
            set { Opcao = (int) value; }
        }

        [Column("FathId")]
        public string PaiId { get; set; }

        [Column("Levels")]
        public int Nivel { get; set; }

        [Column("VisOrder")]
        public int Ordem { get; set; }

        [Column("IsItem")]
        public string EhItem { get; set; }

        [NotColumn]
        public bool EhUmItem
        {
            // Only the exact text "Y" reads as true, so "N", null or any other value reads as
            // false. The setter writes "Y" or "N".
            get { return EhItem == Sim; }
            set { EhItem = value ? Sim : Nao; }
        }

        [Column("Action")]
        public int Acao { get; set; }

        [NotColumn]
        public List<ArvoreAutorizacaoDeUsuario> RamosFilhos { get; set; }
    }
}
